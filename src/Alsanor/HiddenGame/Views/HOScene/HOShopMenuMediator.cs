/*
 * Opens the in-scene shop popup for a given player item, keeps the scene paused while it is
 * visible, and turns a buy click into a purchase request. On the show signal it pauses, fills the
 * view with the entry the payment service returns for that item, shows the popup and pushes a
 * back-button handler. A buy click subscribes for one success reply and then dispatches the
 * purchase. Success plays the bought animation and failure shows the out-of-cash state. When the
 * view reports the popup closed, the mediator unpauses, refreshes hint charges and pops the back
 * handler.
 */
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service.Configuration;
using strange.extensions.mediation.impl;

namespace Alsanor.HiddenGame.Views.HOScene {
    public class HOShopMenuMediator : Mediator {
        [Inject]
        public HOShopMenuView View { get; set; }
        [Inject]
        public HOShowShopMenuSignal HOShowShopMenuSignal { get; set; }
        [Inject]
        public BuyItemsSignal BuyItemsSignal { get; set; }
        [Inject]
        public BuyItemsSuccessSignal BuyItemsSuccessSignal { get; set; }
        [Inject]
        public HOPauseSignal HoPauseSignal { get; set; }
        [Inject]
        public HOUpdateHintChargesSignal HOUpdateHintChargesSignal { get; set; }
        [Inject]
        public IPaymentService PaymentService { get; set; }

        public override void OnRegister() {
            HOShowShopMenuSignal.AddListener(HandleShowShopMenu);
            View.BuyItemSignal.AddListener(HandleBuyItem);
            View.PopupClosedSignal.AddListener(HandlePopupClosed);

            // The popup starts hidden and is only activated through HandleShowShopMenu.
            View.gameObject.SetActive(false);
        }

        public override void OnRemove() {
            HOShowShopMenuSignal.RemoveListener(HandleShowShopMenu);
            View.BuyItemSignal.RemoveListener(HandleBuyItem);
            View.PopupClosedSignal.RemoveListener(HandlePopupClosed);

            // The success listener is otherwise removed only when a reply arrives, so it is also
            // removed here in case the mediator goes away while a purchase is pending.
            BuyItemsSuccessSignal.RemoveListener(HandleBuyItemsSuccess);

            // Also popped here for the case where the mediator is removed while the popup is still
            // open.
            BackButtonView.PopBackButtonHandler(HandleBackButton);
        }

        void HandleShowShopMenu(PlayerItem playerItem) {
            HoPauseSignal.Dispatch(true);

            View.SetupShopMenuView(PaymentService.GetHOSceneItem(playerItem));
            View.ShowPopup();
            BackButtonView.PushBackButtonHandler(HandleBackButton);
        }

        void HandleBuyItem(ShopEntry entry) {
            // Subscribed per purchase and removed inside HandleBuyItemsSuccess, so each buy click
            // handles one reply.
            BuyItemsSuccessSignal.AddListener(HandleBuyItemsSuccess);
            Reward item = new Reward();
            item.Type = entry.playerItem;
            // The granted quantity includes the gift bonus: amount 5 with gifted 2 gives a reward
            // value of 7, while entry.price is what gets charged.
            item.Value = entry.amount + entry.gifted;
            BuyItemsSignal.Dispatch(item, entry.price);
        }

        void HandleBuyItemsSuccess(Reward item, int cashPrice, bool success) {
            BuyItemsSuccessSignal.RemoveListener(HandleBuyItemsSuccess);

            if (success == true) {
                View.PlayBoughtAnimation();
                // Popped right away so back presses are not routed here during the bought
                // animation; the view then closes itself, which leads to HandlePopupClosed.
                BackButtonView.PopBackButtonHandler(HandleBackButton);
            } else {
                // On failure the popup stays open and the back handler stays registered, so the
                // player can try again or close it.
                View.ShowOutOfCash();
            }
        }

        void HandlePopupClosed() {
            HoPauseSignal.Dispatch(false);
            HOUpdateHintChargesSignal.Dispatch();
            BackButtonView.PopBackButtonHandler(HandleBackButton);
        }

        void HandleBackButton() {
            // Ignored while the popup is hidden or while the view has interaction turned off,
            // which is during its show, hide and out-of-cash clips.
            if (View.gameObject.activeInHierarchy && View.InteractionEnabled) {
                View.ClosePopup();
            }
        }
    }
}
