/*
 * Shows the hidden-object item tutorial and lets the sequence continue once it is performed. The
 * step is recorded on the player without dispatching a save.
 */
using Alsanor.HiddenGame.Model.Tutorial;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
    public class CheckHOItemTutorialCommand : BaseCheckRetainedTutorialCommand<DoHOItemTutorialSignal>
    {
        protected override TutorialStep TutorialStep { get { return TutorialStep.HOItem; } }

		protected override bool ShouldSavePlayer
		{
			get
			{ 
				return false;
			}
		}
	}

}
