/*
 * Template for main-menu animation steps: a subclass decides whether to play, starts the animation
 * and reacts when it ends. When it plays, Execute retains the command, disables UI events on the
 * current main view and waits. ShowNextMainMenuAnimationSignal completes and releases it, while
 * ApplicationPausedSignal aborts it with Fail. Both paths remove both listeners and re-enable UI
 * events.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller.MainMenu
{
    public abstract class BaseMainMenuAnimationCommand: Command
    {
        [Inject]
        public GameState GameState  { get; set; }

        [Inject]
        public ShowNextMainMenuAnimationSignal ShowNextMainMenuAnimationSignal { get; set; }

        [Inject]
        public ApplicationPausedSignal ApplicationPausedSignal { get; set; }

        [Inject]
        public SetUIEventStateSignal SetUIEventStateSignal { get; set; }

        [Inject]
        public UIFlowModel UIFlowModel { get; set; }

        public override void Execute()
        {
            if (ShouldPlayAnimation ())
            {
                // Retained so the command stays alive until one of the two signals arrives; when
                // no animation plays, the command ends as soon as Execute returns.
                Retain();
                
                ShowNextMainMenuAnimationSignal.AddListener(OnShowNextMainMenuAnimation);
                ApplicationPausedSignal.AddListener(OnApplicationPaused);

                SetUIEventStateSignal.Dispatch(UIFlowModel.CurrentMainView.ContextViewGO, false);

                PerformAnimation();
            }
        }

        private void OnApplicationPaused ()
        {
            CleanUpSignals ();

            // On pause the animation is abandoned and OnAnimationCompleted is not called, so the
            // subclass's pending data stays as it was.
            Fail ();
        }

        protected abstract bool ShouldPlayAnimation();

        protected abstract void PerformAnimation();

        protected abstract void OnAnimationCompleted();

        private void OnShowNextMainMenuAnimation()
        {
            OnAnimationCompleted();

            CleanUpSignals();

            Release();
        }

        private void CleanUpSignals ()
        {
            ShowNextMainMenuAnimationSignal.RemoveListener(OnShowNextMainMenuAnimation);
            ApplicationPausedSignal.RemoveListener(OnApplicationPaused);

            SetUIEventStateSignal.Dispatch (UIFlowModel.CurrentMainView.ContextViewGO, true);
        }
    }
}
