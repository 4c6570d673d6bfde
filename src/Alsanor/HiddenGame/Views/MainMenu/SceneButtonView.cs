/*
 * Drives one scene button on the main menu. It reports clicks as the scene id, shows mastery
 * progress and lock state, and plays the discovery, badge and status animations. SetupView sets
 * the static state, but when its flags ask for an update it leaves the old values showing so
 * AnimateSceneProgress and AnimateSceneStatus can animate to the new ones afterwards. All of these
 * share the progress bar fill, the label and the legacy Animation component, whose clip is swapped
 * before each Play.
 */
using System;
using UnityEngine;
using strange.extensions.signal.impl;
using UnityEngine.UI;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Util;

namespace Alsanor.HiddenGame.Views.MainMenu {
	public class SceneButtonView : strange.extensions.mediation.impl.View {

		private const float ANIMATION_DURATION = 1.0f;
		
		[Regex("^(?<sceneId>scene[1-5]{1})$", "e.g: scene1")]
		public string SceneId;
		
		/// <summary>
		/// Dispatched with SceneId on each click, so listeners get the id and not the view.
		/// </summary>
		public Signal<string> OnSceneButtonClicked = new Signal<string>();
		
		[SerializeField]
		private Button _button;
	
		[SerializeField]
		private Text _labelProgress;
	
		[SerializeField]
		private GameObject _lockedIcon;
	
		[SerializeField]
		private Image iconHighlight;

		[SerializeField]
		private Image imageBackground;
		
		[SerializeField]
		private Sprite backgroundNormal;
		
		[SerializeField]
		private Sprite backgroundCompleted;
		
		[SerializeField]
		private GameObject panelInfo;

		[SerializeField]
		private Image _progressMastery;
	
		[SerializeField]
		private GameObject _progressMasteryPanel;
	
		[SerializeField] 
		private Image _masteryStatus;
		
		[SerializeField] 
		private Sprite _masteryIconSprite;
		
		[SerializeField] 
		private Sprite _masteryLockedSprite;
		
		[SerializeField] 
		private AnimationClip _discoveredAnimation;

		[SerializeField]
		private AnimationClip _disabledAnimation;

		[SerializeField]
		private AnimationClip _badgeGainedAnimation;

		[SerializeField]
		private AnimationClip _maxScoreReachedAnimation;

		[SerializeField]
		private AnimationClip _maxedAnimation;
		
		[SerializeField] 
		private GameObject _iconMaxed;

		[Inject]
		public PlaySFXSignal PlaySFXSignal {
			get;
			set;
		}

		public bool Enable {
			set { _button.enabled = value; }
		}

		protected override void Start() {
			base.Start();
			// Start fails its contract check when SceneId was left empty, and this happens before
			// the click listener is added.
			DesignByContract.Check.Require(!string.IsNullOrEmpty(SceneId), "No SceneId set in SceneButtonView");
			_button.onClick.AddListener(HandleButtonClicked);
		}

		private void HandleButtonClicked () {
			OnSceneButtonClicked.Dispatch(SceneId);
		}

		public void Highlight() {
			iconHighlight.gameObject.SetActive(true);
			// The Timer calls HandleHighlightTimeOut, which turns the highlight off again.
			new Timer(this).StartTimer(5f, HandleHighlightTimeOut, 5f, true, false);
		}
		
		public void SetupView(SceneProgress sceneProgress, HOGameModel hoGameModel, bool showDiscovered, bool showScoreUpdate, bool showStatusUpdate) {
			// A discovered scene stays hidden while showDiscovered is set, so
			// PlayDiscoveredAnimation can reveal it later.
			gameObject.SetActive(sceneProgress.Discovered && !showDiscovered);
			_labelProgress.gameObject.SetActive(true);
			panelInfo.SetActive(true);

            // With showScoreUpdate set, the label and bar show the values from before the last
            // play, ready for AnimateSceneProgress.
            if (!showScoreUpdate) {	            
                UpdateToCurrentProgress(sceneProgress);
				
                _progressMasteryPanel.SetActive(!sceneProgress.Completed);
                _masteryStatus.sprite = sceneProgress.MaxPossibleScoreReached ? _masteryLockedSprite : _masteryIconSprite;
                _masteryStatus.gameObject.SetActive(!sceneProgress.Completed);
                imageBackground.sprite = sceneProgress.Completed ? backgroundCompleted : backgroundNormal;
				_iconMaxed.SetActive(sceneProgress.Completed);
            } else {
                UpdateToPreviousProgress(sceneProgress, hoGameModel);
            }
			
			// With showStatusUpdate set, the lock icon keeps its current state so
			// AnimateSceneStatus can change it with an animation.
			if (!showStatusUpdate) {
                _lockedIcon.SetActive(sceneProgress.Disabled);
            }
		}

		private void UpdateToCurrentProgress(SceneProgress sceneProgress) {
			// The shown maximum is MasteryLock minus one; for example, Mastery 2 and MasteryLock 5
			// give "2/4".
			_labelProgress.text = string.Format("{0}/{1}", sceneProgress.Mastery, sceneProgress.MasteryLock - 1);
			_progressMastery.fillAmount = sceneProgress.ProgressToNextMastery;
		}

		private void UpdateToPreviousProgress(SceneProgress sceneProgress, HOGameModel hoGameModel) {
			_labelProgress.text = string.Format("{0}/{1}", hoGameModel.StartingMastery, sceneProgress.MasteryLock - 1);
			_progressMastery.fillAmount = hoGameModel.StartingMasteryProgress;
		}

		private void HandleHighlightTimeOut() {
			iconHighlight.gameObject.SetActive(false);
		}

		public void PlayDiscoveredAnimation() {
			gameObject.SetActive(true);
			animation.clip = _discoveredAnimation;
			animation.Play();
			PlaySFXSignal.Dispatch("reg_hint");
		}
		
		public System.Collections.IEnumerator AnimateSceneProgress(HOGameModel hoGameModel, Action<int> animateTopBarBadgesToUse, Action onComplete) {
			SceneProgress sceneProgress = hoGameModel.Scene.Progress;
			UpdateToPreviousProgress(sceneProgress, hoGameModel);
			int pointsToDistribute = hoGameModel.LastPlayScore;

			// Fills the bar level by level, giving each level a share of ANIMATION_DURATION equal
			// to its share of LastPlayScore. For example, take score 150, fill 0.5, requirements
			// 200 then 400, ending at 0.125. The first level takes 100 points (two thirds),
			// filling at 0.75 per second. The next takes the remaining 50 (one third), filling at
			// 0.375 per second.
			for (int mastery = hoGameModel.StartingMastery; mastery <= sceneProgress.Mastery; mastery++) {
				// Levels already passed fill to the end, and the current level stops at its stored
				// progress.
				float progressBarUpperLimit = mastery < sceneProgress.Mastery ? 1 : sceneProgress.ProgressToNextMastery;
	            float progressInThisMastery = progressBarUpperLimit - _progressMastery.fillAmount;
				// Points are capped by what is still left to distribute.
				int pointsInThisMastery = pointsToDistribute < hoGameModel.Scene.MasteryScoreRequirements[mastery]*progressInThisMastery ? pointsToDistribute :
					(int)(hoGameModel.Scene.MasteryScoreRequirements[mastery]*progressInThisMastery);
				pointsToDistribute -= pointsInThisMastery;
				float percent = (float)pointsInThisMastery/hoGameModel.LastPlayScore;
				float step = progressInThisMastery/(ANIMATION_DURATION*percent);
				
				int badgesToAnimate = hoGameModel.StartingBadges;

				_labelProgress.text = string.Format("{0}/{1}", mastery, sceneProgress.MasteryLock - 1);
				while(_progressMastery.fillAmount < progressBarUpperLimit) {
					_progressMastery.fillAmount = Mathf.Min(_progressMastery.fillAmount + Time.deltaTime*step, progressBarUpperLimit);
					yield return null;
					// A full bar ends this level. The bar restarts from zero unless mastery is at
					// least MasteryLock minus 2, the callback gets StartingBadges plus the levels
					// gained, and the badge clip plays unless the scene is completed or at its
					// maximum score.
					if (_progressMastery.fillAmount >= 1) {
						if (mastery < sceneProgress.MasteryLock - 2) {
							_progressMastery.fillAmount = 0;
						}
						
						int gainedMasteryLevel = mastery+1 - hoGameModel.StartingMastery;
						int newBadgesToUse = hoGameModel.StartingBadges + gainedMasteryLevel;
						if (badgesToAnimate < newBadgesToUse) {
							badgesToAnimate = newBadgesToUse;
							animateTopBarBadgesToUse(badgesToAnimate);
						}

						if (!hoGameModel.Scene.Progress.Completed && !hoGameModel.Scene.Progress.MaxPossibleScoreReached) {
							animation.clip = _badgeGainedAnimation;
							animation.Play();
							yield return new WaitForSeconds(animation.clip.length);
						}
						
						break;
					}
				}
			}

			// After the bar, a completed scene gets the completed background and the maxed clip,
			// while an uncompleted scene at its maximum score gets its own clip. onComplete runs
			// only after that clip's length has passed.
			if (hoGameModel.Scene.Progress.Completed) {
				imageBackground.sprite = backgroundCompleted;
				animation.clip = _maxedAnimation;
				animation.Play();
				yield return new WaitForSeconds(animation.clip.length);
			} else if (hoGameModel.Scene.Progress.MaxPossibleScoreReached) {
				animation.clip = _maxScoreReachedAnimation;
				animation.Play();
				yield return new WaitForSeconds(animation.clip.length);
			}

			onComplete();
		}
		
		/// <returns>float delay in seconds when animation should start</returns>
		public float AnimateSceneStatus(SceneProgress sceneProgress) {
			// Only a disabled scene animates; the caller gets the clip length, or 0 when nothing
			// plays.
			if (sceneProgress.Disabled) {
				animation.clip = _disabledAnimation;
				animation.Play();
				return _disabledAnimation.length;
			}

			return 0f;
		}
	}
}
