/*
 * Shows one scene's info panel (title, mastery stars, score progress, highscore, clue thumbnails
 * and energy cost) over a background. It reports button presses and swipes as button names through
 * ButtonClickedSignal. UpdateView either fills the main background container and refreshes the
 * panel at once, or fills the second container beside it and tweens both sideways. In the second
 * case the two container references are swapped when the move-in tween completes, and only then is
 * the panel refreshed. Star and item image lists are gathered lazily from their layout children on
 * first use. PlayShownAnimation plays the show clip forwards or backwards and toggles swipe input
 * and the investigate button together.
 */
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.UguiExtensions;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Views.Common;
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;

namespace Alsanor.HiddenGame.Views.SceneInfo
{
	public class SceneInfoView : BaseView
	{
		/// <summary>
		/// Carries the GameObject name of the pressed button; swipes dispatch the next or previous
		/// scene button's name, so listeners cannot tell them from clicks.
		/// </summary>
		public Signal<string> ButtonClickedSignal = new Signal<string>();

		private const float ANIMATION_DURATION = 0.5f;

		public ProgressBar progressScore;
		public Text labelTitle;
		public Text labelProgressScore;
		public Text labelHighscoreValue;
		public Text labelEnerygyRequired;
		public Transform layoutStars;
		public Transform layoutItems;
		public Button buttonInvestigate;
		public Button buttonClose;
		public Button buttonNextScene;
		public Button buttonPreviousScene;
		public RectTransform mainBackgroundContainer;
		public RectTransform moveInBackgroundContainer;
		public Image imageProgressPointer;

		/// <summary>
		/// Last status passed to PlayShownAnimation; starting at false means a first call with true
		/// plays the clip while a first call with false does not.
		/// </summary>
		bool _shownStatus = false;

		[SerializeField]
		Animation _animation;
		[SerializeField]
		Sprite _masterySprite;
		[SerializeField]
		Sprite _masteryLockedSprite;
		[SerializeField]
		Sprite _masterySpriteEmpty;

		List<Image> _listStars;
		/// <summary>
		/// Built once from layoutStars' children, skipping any whose LayoutElement has ignoreLayout
		/// set, so index i matches the i-th star placed by the layout group; every child must carry
		/// a LayoutElement and an Image, and children added later are never picked up.
		/// </summary>
		List<Image> listStars
		{
			get
			{
				if (_listStars == null)
				{
					_listStars = new List<Image>();
					foreach (Transform child in layoutStars)
					{
						if (!child.GetComponent<LayoutElement>().ignoreLayout)
						{
							_listStars.Add(child.GetComponent<Image>());
						}
					}
				}
				return _listStars;
			}
		}

		List<Image> _listItems;
		/// <summary>
		/// Built once from every child of layoutItems in hierarchy order; unlike the star list, no
		/// child is skipped.
		/// </summary>
		List<Image> listItems
		{
			get
			{
				if (_listItems == null)
				{
					_listItems = new List<Image>();
					foreach (Transform child in layoutItems)
					{
						_listItems.Add(child.GetComponent<Image>());
					}
				}
				return _listItems;
			}
		}

		#region MonoBehaviour

		protected override void Start()
		{
			base.Start();

			// Each lambda passes its own button so HandleButtonClicked can dispatch that button's
			// name.
			buttonInvestigate.onClick.AddListener(() => HandleButtonClicked(buttonInvestigate));
			buttonClose.onClick.AddListener(() => HandleButtonClicked(buttonClose));
			buttonNextScene.onClick.AddListener(() => HandleButtonClicked(buttonNextScene));
			buttonPreviousScene.onClick.AddListener(() => HandleButtonClicked(buttonPreviousScene));
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// The swipe listener is added in EnableSwipeInput; removing it here stops callbacks
			// reaching a destroyed view.
			ScreenSwipedSignal.RemoveListener(SwipeDetected);
		}

		void SwipeDetected(int direction)
		{
			// A positive direction maps to the next scene, zero or negative to the previous one.
			if (direction > 0)
				HandleButtonClicked(buttonNextScene);
			else
				HandleButtonClicked(buttonPreviousScene);
		}

		#endregion

		#region public methods

		/// <summary>
		/// Only the sign of delta matters: 0 refreshes in place, otherwise it picks the slide
		/// direction. During a transition the panel keeps showing the old scene until the move-in
		/// tween finishes.
		/// </summary>
		public void UpdateView(Scene scene, List<LayerSprite> backgrounds, int delta, float scaleFactor)
		{
			if (delta == 0) // no transisition
			{
				mainBackgroundContainer.CreateImagesBelow(backgrounds, true);
				mainBackgroundContainer.localScale = Vector3.one * scaleFactor;
				SetInfoPanel(scene);
			}
			else // transition
			{
				int side = delta > 0 ? 1 : -1;
				moveInBackgroundContainer.CreateImagesBelow(backgrounds, true);
				moveInBackgroundContainer.localScale = Vector3.one * scaleFactor;
				// The incoming container starts half the main container's width to one side and
				// the outgoing one tweens to the other side; e.g. width 1000 and delta 2 give move
				// = 500, so the new one slides in from +500 while the old one goes to -500.
				float move = ((mainBackgroundContainer.sizeDelta.x / 2) * side);
				moveInBackgroundContainer.localPosition = moveInBackgroundContainer.localPosition.ReplaceX(mainBackgroundContainer.localPosition.x + move);
				// Moving the old container to the first sibling slot makes it render behind the
				// incoming one.
				mainBackgroundContainer.SetAsFirstSibling();

				// Only this tween has OnComplete, so the container swap and panel refresh happen
				// once per transition, after ANIMATION_DURATION.
				HOTween.To(moveInBackgroundContainer, ANIMATION_DURATION, new TweenParms()
					.Prop("anchoredPosition", Vector2.zero)
					.OnComplete(() => SceneSwitchAnimationComplete(scene)));

				HOTween.To(mainBackgroundContainer, ANIMATION_DURATION, new TweenParms()
					.Prop("anchoredPosition", new Vector2(-move, 0.0f)));
			}
		}

		#endregion

		#region private methods

		void SetInfoPanel(Scene scene)
		{
			// Hides the arrows at the ends of the scene sequence.
			buttonNextScene.gameObject.SetActive(!scene.IsLastScene);
			buttonPreviousScene.gameObject.SetActive(!scene.IsFirstScene);

			labelTitle.Localize(scene.CompleteId);
			progressScore.Progress = scene.Progress.ProgressToNextMastery;
			labelProgressScore.text = GetMasteryProgressText(scene.Progress);
			// "n0" formats with group separators and no decimals, e.g. 12345 becomes "12,345"
			// under an en-US culture.
			labelHighscoreValue.text = scene.Progress.Highscore.ToString("n0");

			SetupMasteryIcons(scene.Progress.Mastery, scene.Progress.MasteryLock, scene.MaxPossibleMastery);
			SetItemSprites(scene.Clues);
			ActivateImages(listItems, scene.Progress.NumCluesFound);

			labelEnerygyRequired.text = scene.EnergyCost.ToString();

			StartCoroutine(SetProgressPointerRoutine(scene));
		}

		void SceneSwitchAnimationComplete(Scene scene)
		{
			// After the swap, the container that just slid in becomes the main one and the old one
			// is reused as the move-in container next time.
			RectTransform tmp = mainBackgroundContainer;
			mainBackgroundContainer = moveInBackgroundContainer;
			moveInBackgroundContainer = tmp;

			SetInfoPanel(scene);
		}

		/// <summary>
		/// The order of checks matters: a completed scene shows the max-mastery text even if its
		/// max score is reached. Next comes the locked text, and otherwise the points to the next
		/// mastery are inserted into the localized format.
		/// </summary>
		string GetMasteryProgressText(SceneProgress sceneProgress)
		{
			if (sceneProgress.Completed)
				return Localization.GetText("sceneinfo.labelmaxmastery");
			if (sceneProgress.MaxPossibleScoreReached)
				return Localization.GetText("sceneinfo.labelmasterylocked");
			return string.Format(Localization.GetText("sceneinfo.panelprogress.progressscore.labelprogressscore"), sceneProgress.PointsToNextMastery);
		}

		IEnumerator SetProgressPointerRoutine(Scene scene)
		{
			// One frame has to pass so Unity's layout group can update the positions of the stars
			yield return new WaitForEndOfFrame();
			// The pointer is hidden once mastery reaches the maximum; otherwise it marks star
			// index Mastery, the next one to earn, e.g. mastery 2 points at the third star.
			imageProgressPointer.gameObject.SetActive(scene.Progress.Mastery < scene.MaxPossibleMastery);
			if (scene.Progress.Mastery < scene.MaxPossibleMastery)
			{
				RectTransform starRect = listStars[scene.Progress.Mastery].rectTransform;
				Vector3 position = starRect.anchoredPosition;
				// Shifted right by half the star's width, while the pointer keeps its own y.
				position.x += starRect.rect.width / 2;
				position.y = imageProgressPointer.rectTransform.anchoredPosition.y;
				imageProgressPointer.rectTransform.anchoredPosition = position;
			}
		}

		/// <summary>
		/// All item images are hidden first, then one is shown per clue in order. Clues beyond the
		/// image count are skipped, and a clue without a sprite keeps the image's previous sprite;
		/// e.g. 3 images and 5 clues show three images and ignore clues 4 and 5.
		/// </summary>
		void SetItemSprites(IEnumerable<Clue> clues)
		{
			int itemIndex = 0;
			listItems.ForEach((li) => li.gameObject.SetActive(false));
			foreach (Clue item in clues)
			{
				if (itemIndex < listItems.Count)
				{
					listItems[itemIndex].gameObject.SetActive(true);
					if (item.Sprite != null)
					{
						listItems[itemIndex].sprite = item.Sprite;
					}
				}
				itemIndex++;
			}
		}

		/// <summary>
		/// Each star first gets filled if its index is below mastery, else empty. A star at or past
		/// maxPossibleMastery then gets no sprite, and otherwise one at index masteryLock - 1 or
		/// later gets the locked sprite, overriding filled. E.g. mastery 1, lock 3, max 4 with 5
		/// stars gives filled, empty, locked, locked, none.
		/// </summary>
		void SetupMasteryIcons(int mastery, int masteryLock, int maxPossibleMastery)
		{
			for (int i = 0; i < listStars.Count; i++)
			{
				if (i < mastery)
				{
					listStars[i].sprite = _masterySprite;
				}
				else
				{
					listStars[i].sprite = _masterySpriteEmpty;
				}
				if (i >= maxPossibleMastery)
				{
					_listStars[i].sprite = null;
				}
				else if (i >= masteryLock - 1)
				{
					listStars[i].sprite = _masteryLockedSprite;
				}
			}
		}

		/// <summary>
		/// Sets alpha to 1 for the first max images and 0.5 for the rest, keeping RGB; max at or
		/// above the count makes all opaque, zero or less makes all half transparent.
		/// </summary>
		void ActivateImages(List<Image> list, int max)
		{
			for (int i = 0; i < list.Count; i++)
			{
				Color color = list[i].color;
				color.a = (i < max) ? 1.0f : 0.5f;
				list[i].color = color;
			}
		}

		void HandleButtonClicked(Button button)
		{
			ButtonClickedSignal.Dispatch(button.name);
		}

		public void PlayShownAnimation(bool status)
		{
			// The clip plays only when the status changes, so repeated calls with the same value
			// do not replay it.
			if (_shownStatus != status)
			{
				// Inverse animation when not shown
				_animation[_animation.clip.name].speed = status ? 1 : -1;
				// Speed -1 from normalized time 1 plays the clip from its end back to its start,
				// hiding the panel.
				_animation[_animation.clip.name].normalizedTime = status ? 0 : 1;
				_animation.Play();
			}

			// These run on every call, even when the status is unchanged.
			EnableSwipeInput(status);
			EnableInvestigateButton(status);

			_shownStatus = status;
		}

		public void EnableSwipeInput(bool status)
		{
			if (status == true)
			{
				SwipeEnabled = true;
				ScreenSwipedSignal.AddListener(SwipeDetected);
			}
			else
			{
				SwipeEnabled = false;
				ScreenSwipedSignal.RemoveListener(SwipeDetected);
			}
		}

		public void EnableInvestigateButton(bool status)
		{
			// Disables the Button component itself rather than its interactable flag, so clicks
			// are ignored without switching to the disabled visual state.
			buttonInvestigate.enabled = status;
		}

		#endregion
	}
}
