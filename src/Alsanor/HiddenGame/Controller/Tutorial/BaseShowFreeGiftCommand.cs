/*
 * Loads the free-gift scene additively through the base load-and-retain flow. Once the scene's
 * context is handed over, it sends the subclass's Amount through SetFreeGiftSceneSignal.
 */
using UnityEngine;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
    using Controller.GameFlow;
    using Model.UI;
    using Model.Player.Progress;
    using Setup;

    public abstract class BaseShowFreeGiftCommand : LoadAndRetainUntilContextStartedCommand
    {
        [Inject]
        public SetFreeGiftSceneSignal SetFreeGiftSignal { get; set; }
        [Inject]
        public Player Player { get; set; }

        protected override MainView MainView
        {
            get { return MainView.FreeGiftScene; }
        }
        protected override bool LoadAdditively
        {
            get { return true; }
        }
        protected abstract int Amount { get; }

        protected override void HandleContextAction(HiddenBaseContext context)
        {
            // Dispatched before the base handling, so the amount is set first.
            SetFreeGiftSignal.Dispatch(Amount);
            base.HandleContextAction(context);
        }
    }
}
