/*
 * Drives one item popup from setup to close, reacting to only the first setup signal it hears.
 * Setup fills the view, plays the show animation and, when that ends, dispatches the hide signal.
 * The hide handler plays the hide animation and then runs ClosePopup, which reports completion and
 * closes the popup scene. A skippable popup can also be clicked, which dispatches the skipped
 * signal; that leads straight to ClosePopup without the hide animation. The view's one
 * AnimationCompletedSignal serves both animations, so the order of adding and removing listeners
 * on it decides what runs next.
 */
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.UI;
using strange.extensions.mediation.impl;

namespace Alsanor.HiddenGame.Views.PlayerItemPopup
{
    public class PlayerItemPopupMediator : Mediator
    {
        [Inject]
        public PlayerItemPopupView View { get; set; }

        [Inject]
        public SetupPlayerItemPopupViewSignal SetupPlayerItemPopupViewSignal { get; set; }

        [Inject]
        public CloseMainViewSignal CloseMainViewSignal { get; set; }

        [Inject]
        public HidePlayerItemPopupSignal HidePlayerItemPopupSignal { get; set; }

        [Inject]
        public PlayerItemPoupSkippedSignal PlayerItemPoupSkippedSignal { get; set; }
		
		[Inject]
		public PlayerItemPopupCompletedSignal PlayerItemPopupCompletedSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            SetupPlayerItemPopupViewSignal.AddListener(SetupPlayerItemPopupView);
            BackButtonView.PushBackButtonHandler(HandleBackButton);
        }
        
        public override void OnRemove()
        {
            // Detaches the setup listener in case setup never came, and the hide and skip
            // listeners that setup attaches.
            SetupPlayerItemPopupViewSignal.RemoveListener(SetupPlayerItemPopupView);
            PlayerItemPoupSkippedSignal.RemoveListener(ClosePopup);
            HidePlayerItemPopupSignal.RemoveListener(HidePlayerItemPopup);

            BackButtonView.PopBackButtonHandler(HandleBackButton);
        }

        private void SetupPlayerItemPopupView(PlayerItem playerItem, PopupMessageType messageType, int amount, bool skippable)
        {
            // Only the first setup signal configures this popup.
            SetupPlayerItemPopupViewSignal.RemoveListener(SetupPlayerItemPopupView);

            // Hide and skip listeners are attached only after setup, so a hide or skip signal sent
            // earlier does not affect this mediator.
            HidePlayerItemPopupSignal.AddListener(HidePlayerItemPopup);
            PlayerItemPoupSkippedSignal.AddListener(ClosePopup);

            View.SetupPlayerItemPopupView(playerItem, messageType, amount, skippable);
            if (skippable)
            {
                // Only skippable popups get a click handler. A click dispatches the skipped
                // signal, which reaches ClosePopup through the listener added above.
                View.GetComponent<PointerListener>().onClick.AddListener((PointerListener listener) => SkipPlayerItemPopup());
            }

            // The end of the show animation goes to HandlePlayerItemPopupShown.
            View.AnimationCompletedSignal.AddListener(HandlePlayerItemPopupShown);
            View.StartShowAnimation();
        }

        private void SkipPlayerItemPopup()
        {
            PlayerItemPoupSkippedSignal.Dispatch();
        }

        private void HandlePlayerItemPopupShown()
        {
            // Removed before the hide animation starts, so the hide animation's completion, sent
            // on the same signal, runs only ClosePopup and does not dispatch hide again.
            View.AnimationCompletedSignal.RemoveListener(HandlePlayerItemPopupShown);

            HidePlayerItemPopupSignal.Dispatch();
        }

        private void HidePlayerItemPopup()
        {
            // Once the hide clip finishes, the popup closes.
            View.AnimationCompletedSignal.AddListener(ClosePopup);
            View.StartHideAnimation();
        }

        private void ClosePopup()
        {
			// Completion is reported before the popup scene is closed.
			PlayerItemPopupCompletedSignal.Dispatch();
            CloseMainViewSignal.Dispatch(MainView.PlayerItemPopupScene);
        }

        private void HandleBackButton()
        {
        }
    }
}
