/*
 * Shows the episode-gate skip tutorial with the base defaults: it waits, retained, for the step to
 * be performed, saves, then fails to stop the sequence.
 */
using Alsanor.HiddenGame.Model.Tutorial;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
    public class CheckEpisodeGateSkipTutorialCommand : BaseCheckTutorialCommand<DoEpisodeGateSkipTutorialSignal>
    {
        protected override TutorialStep TutorialStep { get { return TutorialStep.EpisodeGateSkip; } }
    }

}
