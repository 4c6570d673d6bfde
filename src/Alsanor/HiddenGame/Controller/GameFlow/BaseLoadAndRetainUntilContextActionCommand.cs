/*
 * Shared flow for commands that load a main view and stay retained until that view's context
 * reports an action. Execute retains, subscribes, then requests the load, so a context that
 * reports during the load is not missed. A matching action or Fail unsubscribes; only a matching
 * action releases.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Setup;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
    public abstract class BaseLoadAndRetainUntilContextActionCommand : Command
    {
        [Inject]
        public LoadMainViewSignal LoadMainViewSignal { get; set; }

        protected abstract ContextActionSignal ContextActionSignal { get; }

        protected abstract MainView MainView { get; }

        protected abstract bool LoadAdditively { get; }

        public override void Execute()
        {
            Retain();

            ContextActionSignal.AddListener(HandleContextAction);
            LoadMainViewSignal.Dispatch(MainView, LoadAdditively);
        }

        protected virtual void HandleContextAction(HiddenBaseContext context)
        {
            if (context.MainView == MainView) {
                RemoveListeners();

                Release();
            }
        }

        public override void Fail()
        {
            RemoveListeners();

            base.Fail();
        }

        private void RemoveListeners()
        {
            ContextActionSignal.RemoveListener(HandleContextAction);
        }
    }
}
