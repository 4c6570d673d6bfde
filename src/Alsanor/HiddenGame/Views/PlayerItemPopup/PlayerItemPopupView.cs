/*
 * Fills the popup from an item, a message type and an amount, and plays the show and hide clips on
 * the legacy Animation component. A coroutine polls until the clip stops and then dispatches
 * AnimationCompletedSignal. Both clips use that one signal, so a listener knows which clip ended
 * only by when it subscribed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Views.PlayerItemPopup
{
    public class PlayerItemPopupView : BaseView
    {
        private const string TEXTKEY_PREFIX = "playeritempopup.messagetext.";
        private const string ICONS_PREFIX = "icon_";

        public Image Icon;
        public Text MessageText;
        public Text SkipText;

        public AnimationClip ShowAnimation;
        public AnimationClip HideAnimation;

        public Sprite[] Icons;

        public strange.extensions.signal.impl.Signal AnimationCompletedSignal = new strange.extensions.signal.impl.Signal();

        public void SetupPlayerItemPopupView(PlayerItem item, PopupMessageType messageType, int amount, bool skippable)
        {
            // The icon is the first sprite whose name equals "icon_" plus the item's name,
            // ignoring case. For an item named Foo, a sprite named icon_foo matches. If no sprite
            // matches, the sprite already set stays.
            for (int iconIndex = 0; iconIndex < Icons.Length; iconIndex++)
            {
                if (Icons[iconIndex] != null && Icons[iconIndex].name.EqualsIgnoreCase(ICONS_PREFIX + item.ToString()))
                {
                    Icon.sprite = Icons[iconIndex];
                    break;
                }
            }

            // An item Foo with message type Bar gives the key
            // "playeritempopup.messagetext.bar.foo". The amount goes to the localized text as a
            // format argument.
            var textKey = TEXTKEY_PREFIX + messageType.ToString().ToLower() + "." + item.ToString().ToLower();
            this.MessageText.text = Localization.GetFormattedText(textKey, amount);
            SkipText.gameObject.SetActive(skippable);
        }

        public void StartShowAnimation()
        {
            StartCoroutine(AnimationCoroutine(ShowAnimation));
        }

        public void StartHideAnimation()
        {
            StartCoroutine(AnimationCoroutine(HideAnimation));
        }

        /// <summary>
        /// A clip interrupted here never dispatches AnimationCompletedSignal.
        /// </summary>
        public void StopPopupAnimations()
        {
            StopAllCoroutines();
        }

        private IEnumerator AnimationCoroutine(AnimationClip clip)
        {
            this.animation.clip = clip;
            this.animation.Play();

            // Checks once per frame until the legacy Animation stops playing.
            while (this.animation.isPlaying)
            {
                yield return null;
            }

            AnimationCompletedSignal.Dispatch();
        }
    }
}
