/*
 * Full-screen loading panel that fades to black and back using the clips played on its Animation
 * component. Start shows the panel and spinner, so the view begins in its loading state.
 * _fadedToBlack keeps the fade-in from replaying until HideLoading resets it. Download progress is
 * shown as a localized label.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Android;
using Alsanor.HiddenGame.Model.Localization;

namespace Alsanor.HiddenGame.Views.Common
{
	public class LoadingMenuView : BaseView 
	{
		[SerializeField]
		private Text _downloadProgressLabel;

		[SerializeField]
		private GameObject _panelFullLoad;

		[SerializeField]
		private AnimationClip _fadeToBlack;

		[SerializeField]
		private AnimationClip _fadeToClear;

		[SerializeField]
		private Image _iconImage;

		public Text Label;
		public string SINGULAR_FILES_LEFT_KEY = "LoadingMenu.DownloadLabel.singular";
		/// <summary>
		/// These keys are public serialized fields, so Inspector values override these defaults.
		/// </summary>
		public string PLURAL_FILES_LEFT_KEY = "LoadingMenu.DownloadLabel.plural";


		private bool _fadedToBlack;

		protected override void Start()
		{
			base.Start();

			_panelFullLoad.SetActive(true);
			ProgressSpinner.ShowSpinner();
		}

		public void ShowLoading(LoadingState loadingState, Action loadingFadeinCompleted)
		{
			// If the panel is already up, the caller is told at once that fade-in is complete and
			// no animation plays.
			if (_panelFullLoad.activeSelf)
			{
				loadingFadeinCompleted();
				return;
			}

			if ((loadingState == LoadingState.FadeToLoadingMenu))
			{
				_panelFullLoad.SetActive(true);
				_downloadProgressLabel.text = string.Empty;
			}

			// The fade plays only if it has not run since the last hide and the fade-to-black clip
			// is not already playing. Otherwise completion is reported at once.
			if (_fadedToBlack == false &&
				(!animation.isPlaying || animation.clip != _fadeToBlack))
			{
				ProgressSpinner.ShowSpinner();
				StartCoroutine(PlayFadeToBlackAnimation(() => loadingFadeinCompleted()));
			}
			else
			{
				ProgressSpinner.ShowSpinner();
				loadingFadeinCompleted();
			}
		}

		private IEnumerator PlayFadeToBlackAnimation(Action loadingFadeinCompleted)
		{
			// The flag is set before the clip starts, so a second call during the fade does not
			// start it again.
			_fadedToBlack = true;
			animation.clip = _fadeToBlack;
			animation.Play();
			while (animation.isPlaying)
			{
				yield return null;
			}
			
			loadingFadeinCompleted();
		}

		public void HideLoading(Action completedAction)
		{
			_fadedToBlack = false;

			// Unity cannot start a coroutine on an inactive object, so in that case the callback
			// runs at once.
			if (gameObject.activeSelf)
			{
				StartCoroutine(PlayHideAnimation(completedAction));
			}
			else
			{
				completedAction();
			}
		}

		public void ShowDownloadProgress(bool state, int filesLeft)
		{
			// Any count of 1 or less, including 0, uses the singular key. filesLeft is passed to
			// string.Format as argument 0.
			var formatString = filesLeft > 1 ? Localization.GetText(PLURAL_FILES_LEFT_KEY) : Localization.GetText(SINGULAR_FILES_LEFT_KEY);
			var currentText = string.Format(formatString,  filesLeft) ;
			_downloadProgressLabel.gameObject.SetActive(state);
			_downloadProgressLabel.text = state ? currentText : null;
		}
		
		private IEnumerator PlayHideAnimation(Action completedAction)
		{
			animation.clip = _fadeToClear;
			animation.Play();
			while (animation.isPlaying)
			{
				yield return null;
			}
			
			// The panel is turned off only after the fade-to-clear clip stops playing, then the
			// caller is notified.
			_panelFullLoad.SetActive(false);
			completedAction();
		}
	}
}
