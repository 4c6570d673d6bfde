/*
 * Shows the end-round tutorial and marks it performed right after dispatch. Because
 * ContinueSequence stays false, the sequence then fails and stops.
 */
using Alsanor.HiddenGame.Model.Tutorial;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
    public class CheckEndRoundTutorialCommand : BaseCheckTutorialCommand<DoEndRoundTutorialSignal>
    {
        protected override TutorialStep TutorialStep { get { return TutorialStep.EndRound; } }

        protected override bool CompleteOnContextStart { get { return true; } }
    }
}
