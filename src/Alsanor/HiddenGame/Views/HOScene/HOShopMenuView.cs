/*
 * Presents one shop entry in a popup, picks hint or superhint art and text for it, and plays show,
 * hide and out-of-cash clips on the object's animation component. Close and buy click handlers are
 * attached only while interaction is enabled. Interaction is turned on after the show or
 * out-of-cash clip finishes and turned off before the other clips start. A buy click unhooks
 * itself and raises BuyItemSignal, and the owner answers with PlayBoughtAnimation or
 * ShowOutOfCash. The bought animation ends in ClosePopup, whose hide clip deactivates the object
 * and then raises PopupClosedSignal.
 */
using System;
using System.Collections;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.Common;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Alsanor.HiddenGame.Views.HOScene {
    public class HOShopMenuView : BaseView {
        [SerializeField]
        Image _icon;
        [SerializeField]
        Text _outOfText;
        [SerializeField]
        PointerListener _ContinueText;
        [SerializeField]
        PointerListener _backgroundImage;
        [SerializeField]
        ShopItemView _shopItemView;

        [SerializeField]
        Sprite _hintIcon;
        [SerializeField]
        Sprite _hintImage;
        [SerializeField]
        Color _hintBannerColor;

        [SerializeField]
        Sprite _superhintIcon;
        [SerializeField]
        Sprite _superhintImage;
        [SerializeField]
        Color _superhintBannerColor;

        [SerializeField]
        AnimationClip _showAnimation;
        [SerializeField]
        AnimationClip _hideAnimation;
        [SerializeField]
        AnimationClip _outOufCashAnimation;

        /// <summary>
        /// Tracks whether the close and buy handlers are currently attached; the mediator reads it
        /// through InteractionEnabled before acting on the back button.
        /// </summary>
        bool _interactionEnabled;

        public Signal<ShopEntry> BuyItemSignal = new Signal<ShopEntry>();
        public Signal PopupClosedSignal = new Signal();
        public Signal ShopItemPanelDisappearedSignal = new Signal();

        public void SetupShopMenuView(ShopEntry entry) {
            Sprite image;
            Color color;

            // Every item other than HintToken gets the superhint image, color, icon and text.
            if (entry.playerItem == PlayerItem.HintToken) {
                image = _hintImage;
                color = _hintBannerColor;
                _icon.sprite = _hintIcon;

                _outOfText.text = Localization.GetText("hoscene.shopmenupanel.outof.hinttoken");
            } else {
                image = _superhintImage;
                color = _superhintBannerColor;
                _icon.sprite = _superhintIcon;

                _outOfText.text = Localization.GetText("hoscene.shopmenupanel.outof.superhinttoken");
            }

            // Passes the chosen image and banner color, and reuses the icon sprite that was just
            // assigned above.
            _shopItemView.Setup(entry, image, Color.white, color, _icon.sprite);
        }

        public void ShowPopup() {
            // The object has to be active before StartCoroutine, because Unity cannot start a
            // coroutine on an inactive GameObject.
            gameObject.SetActive(true);

            StartCoroutine(AnimationCoroutine(_showAnimation, () =>
            {
                EnableInteraction();
            }));
        }

        public bool InteractionEnabled { get { return _interactionEnabled; } }

        /// <summary>
        /// Passing true attaches ClosePopup to the continue text and the background and attaches
        /// the buy handler; passing false detaches all three.
        /// </summary>
        void EnableInteraction(bool status = true) {
            _interactionEnabled = status;
            if (status) {
                _ContinueText.onClick.AddListener(ClosePopup);
                _backgroundImage.onClick.AddListener(ClosePopup);
                _shopItemView.OnClick += HandleBuyAction;
            } else {
                _ContinueText.onClick.RemoveListener(ClosePopup);
                _backgroundImage.onClick.RemoveListener(ClosePopup);
                _shopItemView.OnClick -= HandleBuyAction;
            }
        }

        void HandleBuyAction(ShopEntry itemShopEntry) {
            // Unhooks itself before dispatching so a second click cannot start another purchase;
            // the handler comes back only through EnableInteraction, for example after the
            // out-of-cash clip.
            _shopItemView.OnClick -= HandleBuyAction;
            BuyItemSignal.Dispatch(itemShopEntry);
        }

        public void PlayBoughtAnimation() {
            EnableInteraction(false);
            _shopItemView.PlayBoughtAnimation();
            // The completion handler unsubscribes itself and then closes the popup.
            _shopItemView.AnimationCompleted += HandleBoughtAnimationCompleted;
        }

        void HandleBoughtAnimationCompleted() {
            _shopItemView.AnimationCompleted -= HandleBoughtAnimationCompleted;
            ClosePopup();
        }

        /// <summary>
        /// The PointerListener parameter lets this method serve directly as a click callback; the
        /// body does not use it.
        /// </summary>
        public void ClosePopup(PointerListener listener = null) {
            EnableInteraction(false);

            StartCoroutine(AnimationCoroutine(_hideAnimation, HandleOnPopupClosed));
        }

        void HandleOnPopupClosed() {
            gameObject.SetActive(false);
            PopupClosedSignal.Dispatch();
        }

        /// <summary>
        /// Without a callback the clip is started and the coroutine ends at once. Otherwise it
        /// checks every frame until the clip stops playing and then invokes the callback.
        /// </summary>
        IEnumerator AnimationCoroutine(AnimationClip clip, Action callback = null) {
            animation.clip = clip;
            animation.Play();

            if (callback == null) {
                yield break;
            }

            while (animation.isPlaying) {
                yield return null;
            }

            callback();
        }

        public void ShowOutOfCash() {
            EnableInteraction(false);

            // Interaction is off while the clip plays and is restored afterwards, which also
            // reattaches the buy handler that HandleBuyAction removed.
            StartCoroutine(AnimationCoroutine(_outOufCashAnimation, () =>
            {
                EnableInteraction();
            }));
        }

        public void OnShopItemPanelDisappeared() {
            ShopItemPanelDisappearedSignal.Dispatch();
        }

        /// <summary>
        /// Calls Setup with only the entry, so the icon, out-of text and colors set by
        /// SetupShopMenuView are left unchanged.
        /// </summary>
        public void UpdateProductView(ShopEntry entry) {
            _shopItemView.Setup(entry);
        }
    }
}
