/*
 * Asks the tutorial UI to show a step by dispatching ShowTutorialStepSignal with TutorialType.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
    public class ShowTutorialUICommand : Command
    {
        [Inject]
        public ShowTutorialStepSignal ShowTutorialStepSignal { get; set; }
        [Inject]
        public TutorialConfigManager TutorialConfigManager { get; set; }

        /// <summary>
        /// Defaults to the configured current tutorial; a subclass can override it to show a fixed
        /// step.
        /// </summary>
        protected virtual TutorialStep TutorialType { get { return TutorialConfigManager.CurrentTutorial; } }

        public override void Execute()
        {
            ShowTutorialStepSignal.Dispatch(TutorialType);
        }
    }
}
