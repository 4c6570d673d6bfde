/*
 * Shows the game-loop tutorial once tracking has reached
 * FunnelConstants.BEFORE_GAME_LOOP_TUTORIAL_STEP, and lets the sequence continue after the step is
 * performed.
 */
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
    public class CheckGameLoopTutorialCommand : BaseCheckRetainedTutorialCommand<DoGameLoopTutorialSignal>
    {
        [Inject]
        public ITrackingService TrackingService { get; set; }

        protected override TutorialStep TutorialStep { get { return TutorialStep.TutorialGameLoop; } }

        [Inject]
        public TrackFunnelSignal TrackFunnelSignal { get; set; }

        protected override bool ShouldShowTutorial
        {
            get
            {
                return base.ShouldShowTutorial && TrackingService.LastFunnelStep >= FunnelConstants.BEFORE_GAME_LOOP_TUTORIAL_STEP;
            }
        }

        /// <summary>
        /// Each Release, including the one made after the step is performed, first tracks the
        /// gameloop_tutorial funnel step.
        /// </summary>
        public override void Release()
        {
            TrackFunnelSignal.Dispatch(FunnelType.gameloop_tutorial.ToString(), true);
            base.Release();
        }

    }

}
