/*
 * One lock pin that plays a single clip forward to rise and backward to drop. Move acts only on a
 * real change of state. A rise disables the pin's button and raises PinMovedUpSignal once the clip
 * stops, while a drop re-enables the button without any signal.
 */
using System.Collections;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    [RequireComponent(typeof(Animation))]
    public class LockPinSlotView : View
    {
        private const string ANIMATION_MOVEUP = "LockPinMoveUp";
        public Button PinButton;
        private bool _isUp;

        protected override void Start()
        {
            // Clicks are reported with the pin itself, so the owner can find its index.
            PinButton.onClick.AddListener(() => PinButtonClickedSignal.Dispatch(this));
        }

        internal Signal<LockPinSlotView> PinButtonClickedSignal = new Signal<LockPinSlotView>();

        internal Signal<LockPinSlotView> PinMovedUpSignal = new Signal<LockPinSlotView>();

        public void Move(bool up)
        {
            if (_isUp != up)
            {
                _isUp = up;
                animation[ANIMATION_MOVEUP].speed = _isUp ? 1 : -1;
                // Backward play starts from the clip's end, so a drop runs the full motion in
                // reverse.
                animation[ANIMATION_MOVEUP].normalizedTime = _isUp ? 0 : 1;
                animation.Play(ANIMATION_MOVEUP);

                PinButton.enabled = !_isUp;

                if (_isUp)
                {
                    StartCoroutine(WaitForEndOfAnimation());
                }
            }
        }

        private IEnumerator WaitForEndOfAnimation()
        {
            // Polled each frame. The signal fires once no clip on this object is playing.
            while (animation.isPlaying)
            {
                yield return null;
            }

            PinMovedUpSignal.Dispatch(this);
        }
    }
}
