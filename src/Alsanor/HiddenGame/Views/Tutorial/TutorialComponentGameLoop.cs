/*
 * Plays a tutorial animation for its configured step, then waits for a tap before dispatching
 * TutorialPerformedSignal; any other step hides the tutorial object.
 */
using System.Collections;
using UnityEngine;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Tutorial;

namespace Alsanor.HiddenGame.Views.Tutorial
{
	public class TutorialComponentGameLoop : BaseTutorialComponent 
	{
		[SerializeField]
		GameObject _tutorialObject;

		[SerializeField]
		Animation _animation;

		[SerializeField]
		TutorialStep _tutorialStepToCheck;

		bool _screenGotTapped;

		public override void SetupTutorialUI(TutorialStep tutorialType)
		{
			if(tutorialType == _tutorialStepToCheck)
			{
				StartCoroutine (PlayAnimation ());
			}
			else
			{
				ResetTutorialUI ();
			}
		}

		void Update()
		{
			// Sampled each frame, so the flag is true only in the frame the button went down;
			// coroutines resume after Update, so PlayAnimation sees that same frame's value.
			_screenGotTapped = Input.GetButtonDown("Fire1");
		}

		IEnumerator PlayAnimation()
		{
			_tutorialObject.SetActive (true);

			_animation.Play();
			while(_animation.isPlaying)
			{
				yield return null;
			}

			// Wait for Click that hides the tutorial to continue
			while(!_screenGotTapped)
			{
				yield return null;
			}

			// The tutorial object stays active after the signal; only ResetTutorialUI hides it.
			TutorialPerformedSignal.Dispatch();
		}

		public override void ResetTutorialUI()
		{
			_tutorialObject.SetActive(false);
		}
	}
}
