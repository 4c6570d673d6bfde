/*
 * Shows a tutorial overlay when its configured step is set up and hides it on reset.
 */
using UnityEngine;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Tutorial;

namespace Alsanor.HiddenGame.Views.Tutorial
{
	public class TutorialComponentConfirmButton : BaseTutorialComponent
	{
		[SerializeField]
		GameObject _tutorialUI;

		[SerializeField]
		TutorialStep _tutorialStepToCheck;

		/// <summary>
		/// A non-matching step leaves the overlay as it is, unlike the episode-gate and game-loop
		/// components, which reset on any other step.
		/// </summary>
		public override void SetupTutorialUI(TutorialStep tutorialType)
		{
			if (tutorialType == _tutorialStepToCheck)
			{
				_tutorialUI.SetActive(true);
			}
		}

		public override void ResetTutorialUI()
		{
			_tutorialUI.SetActive(false);
		}
	}
}
