/*
 * Shows a full-screen popup for a newly discovered scene, then shrinks it onto that scene's menu
 * button. ShowView fills label and icon and plays the start clip while fading the background in;
 * only after that does a screen tap start the end clip. The tap also starts a tween that moves and
 * scales the panel into the button, followed by the button's discovered animation. The panel is
 * then reset and AnimationCompletedSignal fires, so one view serves repeated discoveries.
 */
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using strange.extensions.signal.impl;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	[RequireComponent(typeof(Animation))]
	public class SceneDiscoveredView : BaseView {
		
		public Signal AnimationCompletedSignal = new Signal();

		[SerializeField]
		private MainMenuView _mainMenuView;

		[SerializeField]
		private Text _sceneLabel;
		
		[SerializeField]
		private Image _sceneIcon;

		[SerializeField]
		private AnimationClip _startAnimation;

		[SerializeField]
		private AnimationClip _endAnimation;
		
		[SerializeField]
		private Image _background;
		
		private Scene _scene;

		[SerializeField]
		private RectTransform _viewTransform;
		
		private bool ToggleView {
			set { _viewTransform.gameObject.SetActive(value); }
		}

		protected override void Awake() {
			base.Awake();
			ToggleView = false;
		}

		protected override void OnDestroy() {
			base.OnDestroy();
			// Removes the tap listener in case the view is destroyed while still waiting for a
			// tap.
			ScreenTappedSignal.RemoveListener(HandleScreenTapped);
		}

		public void ShowView(Scene scene) {
			_scene = scene;
			ToggleView = true;
			_sceneLabel.Localize(scene.CompleteId);
			_sceneIcon.sprite = scene.Sprite;
			StartCoroutine(PlayStartAnimation());
		}

		private IEnumerator PlayStartAnimation() {
			animation.clip = _startAnimation;
			animation.Play();
			
			var time = 0f;
			// Alpha rises from 0 to the background's configured alpha over the clip length; with
			// alpha 0.8 and a 0.5 s clip it is 0.4 after 0.25 s.
			var color = _background.color;
			var alpha = color.a;
			while (time < animation.clip.length) {
				time += Time.deltaTime;
				color.a = (time / animation.clip.length) * alpha;
				_background.color = color;
				yield return null;
			}

			ScreenTappedSignal.AddListener(HandleScreenTapped);
		}

		private void HandleScreenTapped() {
			// The listener is removed first so a second tap cannot start the end sequence twice.
			ScreenTappedSignal.RemoveListener(HandleScreenTapped);
			StartCoroutine(PlayEndAnimation());
		}

		private IEnumerator PlayEndAnimation() {
			animation.clip = _endAnimation;
			animation.Play();
			yield return new WaitForSeconds(animation.clip.length);

			var sceneButton = _mainMenuView.GetSceneButton(_scene);
			// The tween reuses the end clip's length as its duration.
			HOTween.To(_viewTransform, animation.clip.length, new TweenParms()
			       .Prop("anchoredPosition", sceneButton.GetComponent<RectTransform>().anchoredPosition)
			       .Prop("localScale", Vector3.zero)
			       .OnComplete(() => MovePanelCompleted(sceneButton)));
		}

		private void MovePanelCompleted(SceneButtonView buttonView) {
			buttonView.PlayDiscoveredAnimation();
			ToggleView = false;
			// Position and scale are restored while hidden so the next ShowView starts centred at
			// full size.
			_viewTransform.anchoredPosition = Vector2.zero;
			_viewTransform.localScale = Vector3.one;
			AnimationCompletedSignal.Dispatch();
		}
	}
}
