/*
 * Hosts the cutscene video and skip button and reports outcomes through two signals. StartScene
 * plays the movie and forwards the player's finish event to CutsceneFinishedSignal. The skip
 * button stops playback and then dispatches SkippedSignal, while video clicks only animate the
 * button.
 */
using UnityEngine;
using System;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Views
{
	public class CutsceneView : View
	{
		[SerializeField]
		Button buttonSkip;

		[SerializeField]
		public HiddenVideoPlayer VideoPlayer;

		[SerializeField]
		GameObject iosBackground;
		/// <summary>
		/// Records whether the skip button's animation was last played forward, so clicks alternate
		/// its direction.
		/// </summary>
		bool _isSkipButtonActive;

		public Signal SkippedSignal = new Signal();
		public Signal CutsceneFinishedSignal = new Signal();

		public bool ToggleSkipButton
		{
			set
			{
				buttonSkip.gameObject.SetActive(value);
			}
		}

		public void StartScene(string moviePath)
		{
			ShowMovie( true, moviePath );
		}

		public void Init()
		{
			VideoPlayer.OnVideoClicked += HandleVideoClicked;
			buttonSkip.onClick.AddListener(HandleButtonSkip);
			// The iOS background shows only on IPhonePlayer, the same test that picks the alpha
			// shader below.
			iosBackground.SetActive( (Application.platform == RuntimePlatform.IPhonePlayer) );
		}

		void ShowMovie( bool state, string pathToVideo = null )
		{
			try
			{
				AlsanorDebug.Log(state, pathToVideo);

				if (state)
				{
					AlsanorDebug.Log("Play: " + pathToVideo);
					var useAlphaShader = (Application.platform == RuntimePlatform.IPhonePlayer);
					// The handler is added on each play.
					VideoPlayer.OnVideoFinished += CutsceneFinishedSignal.Dispatch;
					VideoPlayer.Play(pathToVideo, useAlphaShader);
				}
				else
				{
					VideoPlayer.Stop();
				}
			}
			catch (Exception ex)
			{
				// A failure to stop is only logged; a failure to play ends the cutscene with a
				// finished signal.
				AlsanorDebug.LogWarning(ex.Message);
				if (state)
				{
					CutsceneFinishedSignal.Dispatch();
				}
			}
		}

		void HandleButtonSkip()
		{
			// Playback stops before the skip is reported.
			ShowMovie(false);
			SkippedSignal.Dispatch();
		}

		void HandleVideoClicked()
		{
			if (_isSkipButtonActive)
			{
				buttonSkip.animation.PlayBackwards();
			}
			else
			{
				buttonSkip.animation.Play();
			}
			_isSkipButtonActive = !_isSkipButtonActive;
		}

	}
}
