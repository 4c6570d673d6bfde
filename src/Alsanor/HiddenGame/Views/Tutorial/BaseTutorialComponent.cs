/*
 * Base for tutorial UI pieces: each one shows its UI for a given tutorial step, hides it on reset,
 * and may dispatch TutorialPerformedSignal when the player has done the step.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Tutorial;

namespace Alsanor.HiddenGame.Views.Tutorial
{
	public abstract class BaseTutorialComponent : View
	{
		public Signal TutorialPerformedSignal = new Signal();

		public abstract void SetupTutorialUI(TutorialStep tutorialType);
		public abstract void ResetTutorialUI();
	}
}
