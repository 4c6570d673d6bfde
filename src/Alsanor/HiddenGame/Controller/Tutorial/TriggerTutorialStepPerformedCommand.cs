/*
 * Fires TutorialStepPerformedSignal for one fixed tutorial step. This resolves a
 * BaseCheckTutorialCommand that retained itself listening to that shared signal. The dispatch
 * happens only while the configured current tutorial equals this command's step; otherwise Execute
 * does nothing and never fails. The six concrete classes below each pin one step.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
    public abstract class TriggerTutorialStepPerformedCommand : Command
    {
        [Inject]
        public TutorialStepPerformedSignal TutorialStepPerformedSignal { get; set; }

        [Inject]
        public TutorialConfigManager TutorialConfigManager { get; set; }

        protected abstract TutorialStep TutorialType { get; }
        /// <summary>
        /// True while this command's step is the current one, before it is completed.
        /// </summary>
        protected bool IsCurrentTutorialStep { get { return TutorialConfigManager.CurrentTutorial == TutorialType; } }

        public override void Execute()
        {
            // For example, TriggerBadgeTaskTutorialCompletedCommand dispatches only while
            // CurrentTutorial is BadgeTask; with TimerTaskStart current, it does nothing.
            if (IsCurrentTutorialStep)
                TutorialStepPerformedSignal.Dispatch();		
        }
    }
    
    /// <summary>
    /// Each subclass only chooses the step to match, so a new trigger needs just a TutorialType
    /// override.
    /// </summary>
    public class TriggerHOItemTutorialPerformedCommand : TriggerTutorialStepPerformedCommand
    {
        protected override TutorialStep TutorialType { get { return TutorialStep.HOItem; } }
    }

    public class TriggerBadgeTaskTutorialCompletedCommand : TriggerTutorialStepPerformedCommand
    {
        protected override TutorialStep TutorialType { get { return TutorialStep.BadgeTask; } }
    }

    public class TriggerTimerTaskStartTutorialCompletedCommand : TriggerTutorialStepPerformedCommand
    {
        protected override TutorialStep TutorialType { get { return TutorialStep.TimerTaskStart; } }
    }

    public class TriggerTimerTaskSkipTutorialCompletedCommand : TriggerTutorialStepPerformedCommand
    {
        protected override TutorialStep TutorialType { get { return TutorialStep.TimerTaskSkip; } }
    }

    public class TriggerEpisodeGateFreeGiftTutorialCompletedCommand : TriggerTutorialStepPerformedCommand
    {
        protected override TutorialStep TutorialType { get { return TutorialStep.EpisodeGateFreeGift; } }
    }

    public class TriggerEpisodeGateSkipTutorialCompletedCommand : TriggerTutorialStepPerformedCommand
    {
        protected override TutorialStep TutorialType { get { return TutorialStep.EpisodeGateSkip; } }
    }
}
