/*
 * Runs the full-screen item shop: opening it (optionally after a teaser), switching tabs and
 * reloading their content, buying with in-game currency or through real-money store purchases, and
 * closing. Input is disabled on registration and re-enabled only after the closing animation
 * finishes. A setup call picks the starting tab and then either opens the shop right away or waits
 * until the item popup is hidden or skipped. Once the open animation ends, the selected tab loads.
 * Tabs 0 and 1 come straight from the payment service, while tab 2 reinitializes the store and
 * loads valid purchases when products arrive or fail to load. Clicking an item unhooks
 * ItemClickedSignal until the outcome arrives, so only one buy runs at a time.
 */
using System;
using System.Collections.Generic;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.PlayerItemPopup;
using Alsanor.InAppPurchase;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Views.ItemShop {
    public class ItemShopMediator : Mediator {
        [Inject]
        public ItemShopView View { get; set; }
        [Inject]
        public SetupItemShopSignal SetupItemShopSignal { get; set; }
        [Inject]
        public CloseCurrentMainViewSignal CloseCurrentMainViewSignal { get; set; }
        [Inject]
        public BuyItemsSignal BuyItemsSignal { get; set; }
        [Inject]
        public BuyItemsSuccessSignal BuyItemsSuccessSignal { get; set; }
        [Inject]
        public TransactionSucceededSignal TransactionSucceededSignal { get; set; }
        [Inject]
        public TransactionFailedSignal TransactionFailedSignal { get; set; }
        [Inject]
        public TransactionCancelledSignal TransactionCancelledSignal { get; set; }
        [Inject]
        public DisableInputSignal DisableInputSignal { get; set; }
        [Inject]
        public ShowPlayerItemPopupSignal ShowPlayerItemPopupSignal { get; set; }
        [Inject]
        public PlayerItemPoupSkippedSignal PlayerItemPoupSkippedSignal { get; set; }
        [Inject]
        public PlayerItemPopupCompletedSignal PlayerItemPopupCompletedSignal { get; set; }
        [Inject]
        public HidePlayerItemPopupSignal HidePlayerItemPopupSignal { get; set; }
        [Inject]
        public ReinitializeStoreSignal ReinitializeStoreSignal { get; set; }
        [Inject]
        public StoreProductsLoadedSignal StoreProductsLoadedSignal { get; set; }
        [Inject]
        public LoadStoreProductsFailedSignal LoadStoreProductsFailedSignal { get; set; }
        [Inject]
        public IPaymentService PaymentService { get; set; }
        [Inject]
        public PlaySFXSignal PlaySFXSignal { get; set; }

        /// <summary>
        /// Index of the selected tab; categories are cast to int, and TryGetItems maps 0 to hints,
        /// 1 to energy and 2 to store products.
        /// </summary>
        int _selectedProduct;
        /// <summary>
        /// True while a tab change is waiting for the current load to finish before unloading; it
        /// keeps the loaded listener from being added twice.
        /// </summary>
        bool _unloadQueued;
        /// <summary>
        /// Set when the teaser is skipped, so OpenShop finishes the open tween instantly.
        /// </summary>
        bool _skipAnimation;
        IStore _store;

        public override void OnRegister() {
            _store = Store.GetStore();
            // Paired with Dispatch(false) in CloseTaskCompletedView once the close animation has
            // finished.
            DisableInputSignal.Dispatch(true);
            SetupItemShopSignal.AddListener(SetupShop);
            View.NewTabChosenSignal.AddListener(HandleNewTabChosen);
            View.ReloadButtonPressedSignal.AddListener(HandleReloadButtonPressed);
            View.ContentUnloadedSignal.AddListener(HandleContentUnloaded);
            View.ItemClickedSignal.AddListener(HandleBuyAction);
            TransactionFailedSignal.AddListener(HandleTransactionFailed);
            TransactionCancelledSignal.AddListener(HandleTransactionCancelled);
            // Pushed at registration; HandleBackButton only acts while the view is active in the
            // hierarchy.
            BackButtonView.PushBackButtonHandler(HandleBackButton);
        }

        public override void OnRemove() {
            // Many listeners are added only on certain paths, such as the teaser, a pending buy or
            // a store reload, so every one of them is removed here in case it is still attached.
            base.OnRemove();
            SetupItemShopSignal.RemoveListener(SetupShop);
            HidePlayerItemPopupSignal.RemoveListener(OpenShop);
            PlayerItemPoupSkippedSignal.RemoveListener(HandleSkip);
            BuyItemsSuccessSignal.RemoveListener(HandleBuyItemsSuccess);
            View.NewTabChosenSignal.RemoveListener(HandleNewTabChosen);
            View.ContentUnloadedSignal.RemoveListener(HandleContentUnloaded);
            View.ItemClickedSignal.RemoveListener(HandleBuyAction);
            TransactionFailedSignal.RemoveListener(HandleTransactionFailed);
            TransactionCancelledSignal.RemoveListener(HandleTransactionCancelled);
            TransactionSucceededSignal.RemoveListener(HandlePurchaseSuccess);
            StoreProductsLoadedSignal.RemoveListener(HandleProductsLoaded);
            LoadStoreProductsFailedSignal.RemoveListener(HandleProductsLoaded);
            BackButtonView.PopBackButtonHandler(HandleBackButton);
        }

        void SetupShop(ItemShopProductCategory productCategory, bool teaseShop) {

            // Setup is handled only once for each registration.
            SetupItemShopSignal.RemoveListener(SetupShop);
            
            _selectedProduct = (int)productCategory;

            // In teaser mode the shop opens when the item popup hides or when the player skips,
            // whichever comes first.
            if (teaseShop) {
                HidePlayerItemPopupSignal.AddListener(OpenShop);
                View.TeaserShop();
                // A tap on the view during the teaser finishes its tween and raises the skip
                // signal, which HandleSkip answers.
                View.GetComponent<PointerListener>().onClick.AddListener((listener) => {
                    View.FinishTweenInstantly();
                    PlayerItemPoupSkippedSignal.Dispatch();
                });
                PlayerItemPoupSkippedSignal.AddListener(HandleSkip);
            } else {
                OpenShop();
            }

            // The tab is selected on either path, but its items are loaded only after the open
            // animation completes.
            View.SelectTab((int)productCategory);
        }

        void HandleSkip() {
            _skipAnimation = true;
            OpenShop();
        }

        void OpenShop() {
            // Both teaser listeners are removed first, so only the first of hide or skip opens the
            // shop.
            PlayerItemPoupSkippedSignal.RemoveListener(HandleSkip);
            HidePlayerItemPopupSignal.RemoveListener(OpenShop);
            View.ShopAnimationCompletedSignal.AddListener(HandleShopOpened);
            View.OpenShop();
            if (_skipAnimation) {
                View.FinishTweenInstantly();
            }
        }

        void HandleShopOpened() {
            View.ShopAnimationCompletedSignal.RemoveListener(HandleShopOpened);
            TryLoadItems();
            // The close button starts working only after the shop is fully open and loading has
            // begun.
            View.CloseButton.onClick.AddListener(CloseShop);
        }

        void HandleBuyAction(ShopEntry entry) {
            // Reattached by the cancel, failure and purchase-success handlers and by the buy
            // reply, so clicks are ignored until the current buy resolves.
            View.ItemClickedSignal.RemoveListener(HandleBuyAction);

            if (!entry.IsPurchase) {
                Reward item = new Reward();
                item.Type = entry.playerItem;
                // Includes the gift bonus: amount 10 with gifted 5 gives a value of 15.
                item.Value = entry.amount + entry.gifted;
                BuyItemsSuccessSignal.AddListener(HandleBuyItemsSuccess);
                BuyItemsSignal.Dispatch(item, entry.price);
            } else {
                AlsanorDebug.Log("Initialize Purchase");
                View.ShowLoadingAnimation(true);
                TransactionSucceededSignal.AddListener(HandlePurchaseSuccess);
                // The store is fetched again before each purchase instead of relying on the
                // instance from registration.
                _store = Store.GetStore();
                _store.Purchase(entry.id);
            }

            PlaySFXSignal.Dispatch("tap_open");
        }

        void HandleTransactionCancelled(string productId) {
            AlsanorDebug.Log("Transaction cancelled");
            TransactionSucceededSignal.RemoveListener(HandlePurchaseSuccess);
            View.ItemClickedSignal.AddListener(HandleBuyAction);
            View.ShowLoadingAnimation(false); 
        }

        void HandleTransactionFailed(string product, TransactionErrorCode error) {
            AlsanorDebug.Log("Transaction failed", product, error);
            TransactionSucceededSignal.RemoveListener(HandlePurchaseSuccess);        
            View.ItemClickedSignal.AddListener(HandleBuyAction);
            View.ShowLoadingAnimation(false);         
            View.ShowTransactionFailedMessage(true);    
        }

        void HandlePurchaseSuccess(string productId) {
            AlsanorDebug.Log("Transaction succeeded");
            TransactionSucceededSignal.RemoveListener(HandlePurchaseSuccess);
            View.ItemClickedSignal.AddListener(HandleBuyAction);

            View.ShowLoadingAnimation(false);
            ShopEntry item = PaymentService.GetPurchase(productId);
            if(item != null) {
                // The popup shows the cash granted (amount plus gifted) and appears only when the
                // payment service finds an entry for the product id.
                ShowPlayerItemPopupSignal.Dispatch(PlayerItem.Cash, PopupMessageType.Add, item.amount + item.gifted, false);
            }            
        }

        void HandleBuyItemsSuccess(Reward item, int cashPrice, bool success) {
            BuyItemsSuccessSignal.RemoveListener(HandleBuyItemsSuccess);

            if (success == true) {
                ShowPlayerItemPopupSignal.Dispatch(item.Type, PopupMessageType.Add, item.Value, false);
            } else {
                // When the buy fails, an out-of-cash popup appears and the shop switches to tab 2,
                // the store-products tab.
                ShowPlayerItemPopupSignal.Dispatch(PlayerItem.Cash, PopupMessageType.OutOf, 0, false);
                HandleNewTabChosen(2);
            }

            View.ItemClickedSignal.AddListener(HandleBuyAction);
        }

        void HandleReloadButtonPressed() {
            HandleNewTabChosen(_selectedProduct);
        }

        /// <summary>
        /// While items are loading, the unload is deferred until ContentLoadedSignal fires.
        /// Otherwise the current items are unloaded now, unless an unload is already running.
        /// Either way HandleContentUnloaded then loads whatever _selectedProduct holds at that
        /// moment. For example, picking tab 1 while tab 0 is loading queues the unload, and tab 1
        /// loads after tab 0 has finished and been cleared.
        /// </summary>
        void HandleNewTabChosen(int id) {
            _selectedProduct = id;

            View.SelectTab(id);

            if (View.IsLoading) {
                if (!_unloadQueued) {
                    View.ContentLoadedSignal.AddListener(HandleViewContentLoadedSignal);
                    _unloadQueued = true;
                }
            } else if (!View.IsUnloading) {
                // Drops any queued listener before unloading directly, so the unload is not
                // repeated when a load completes.
                View.ContentLoadedSignal.RemoveListener(HandleViewContentLoadedSignal);
                View.UnloadCurrentItems();
            }
        }

        void HandleViewContentLoadedSignal() {
            View.ContentLoadedSignal.RemoveListener(HandleViewContentLoadedSignal);
            View.UnloadCurrentItems();
        }

        void HandleContentUnloaded() {
            TryLoadItems();
            // Cleared after the next load has been requested, so later tab changes made during
            // that load can queue again.
            _unloadQueued = false;
        }

        /// <summary>
        /// Returns false for tab 2, whose items arrive asynchronously through HandleProductsLoaded,
        /// and for any unknown id, in which case nothing is loaded.
        /// </summary>
        bool TryGetItems(int id, out List<ShopEntry> itemShopEntries) {
            switch (id) {
                case 0:
                    itemShopEntries = PaymentService.GetHints();
                    break;
                case 1:
                    itemShopEntries = PaymentService.GetEnergy();
                    break;
                case 2:
                    View.ShowLoadingAnimation(true);
                    StoreProductsLoadedSignal.AddListener(HandleProductsLoaded);
                    // Success and failure share one handler, so the loading spinner always stops
                    // and whatever valid purchases the service holds are shown.
                    LoadStoreProductsFailedSignal.AddListener(HandleProductsLoaded);
                    ReinitializeStoreSignal.Dispatch();
                    itemShopEntries = null;
                    return false;
                default:
                    itemShopEntries = null;
                    return false;
            }
            return true;
        }

        public void HandleProductsLoaded() {
            StoreProductsLoadedSignal.RemoveListener(HandleProductsLoaded);
            LoadStoreProductsFailedSignal.RemoveListener(HandleProductsLoaded);
            View.LoadItems(PaymentService.GetValidPurchases());
            View.ShowLoadingAnimation(false);
        }

        void TryLoadItems() {
            List<ShopEntry> entries;
            if (TryGetItems(_selectedProduct, out entries)) {
                View.LoadItems(entries);
            }
        }

        /// <summary>
        /// The close button and back handler are removed before hiding, so repeated presses do not
        /// start the close a second time.
        /// </summary>
        void CloseShop() {
            View.CloseButton.onClick.RemoveListener(CloseShop);
            View.ShopAnimationCompletedSignal.AddListener(CloseTaskCompletedView);
            View.HideShop();
            BackButtonView.PopBackButtonHandler(HandleBackButton);
        }

        /// <summary>
        /// Runs after the hide animation; it closes the main view and then restores input.
        /// </summary>
        void CloseTaskCompletedView() {
            View.ShopAnimationCompletedSignal.RemoveListener(CloseTaskCompletedView);
            CloseCurrentMainViewSignal.Dispatch();
            DisableInputSignal.Dispatch(false);
        }

        void HandleBackButton() {
            if (View.gameObject.activeInHierarchy) {
                CloseShop();
            }
        }
    }
}
