/*
 * Shows a tutorial overlay for its configured step while making the close buttons and the preview
 * button unclickable; any other step, or a reset, hides the overlay and makes all those buttons
 * clickable again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Tutorial;

namespace Alsanor.HiddenGame.Views.Tutorial
{
	public class TutorialComponentEpisodeGate : BaseTutorialComponent
	{   
		[SerializeField]
		List<Button> _closeButtons;
		
		[SerializeField]
		Button _previewButton;
		
		[SerializeField]
		GameObject _tutorialUI;
		
		[SerializeField]
		TutorialStep _tutorialStepToCheck;
		
		public override void SetupTutorialUI(TutorialStep tutorialType)
		{
			if (tutorialType == _tutorialStepToCheck)
			{
				_tutorialUI.SetActive (true);
				
				// disable buttons to make them unclikable
				_closeButtons.ForEach(btn => btn.interactable = false);
				_previewButton.interactable = false;
			}
			else
			{
				ResetTutorialUI ();
			}
		}
		
		public override void ResetTutorialUI()
		{
			_tutorialUI.SetActive (false);
			
			// Reset always re-enables these buttons, even ones that setup never disabled.
			_closeButtons.ForEach (btn => btn.interactable = true);
			_previewButton.interactable = true;
		}
	}
}
