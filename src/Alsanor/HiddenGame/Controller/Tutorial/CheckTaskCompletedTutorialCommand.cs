/*
 * Shows the task-complete tutorial and completes it right after dispatch. Because ContinueSequence
 * stays false, the sequence then fails and stops.
 */
using Alsanor.HiddenGame.Model.Tutorial;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
    public class CheckTaskCompletedTutorialCommand : BaseCheckTutorialCommand<DoTaskCompleteTutorialSignal>
    {
        protected override TutorialStep TutorialStep { get { return TutorialStep.TaskComplete; } }

        protected override bool CompleteOnContextStart { get { return true; } }
    }
}
