/*
 * Shows the lock with a row of pin slots and a pick that slides over the clicked pin before
 * reporting it. Pins are found on first use among the panel's children, and each is wired once to
 * report clicks and finished lifts. This view turns both into pin indexes for its mediator.
 * SetNumberOfPins trims the row to the sequence length and shifts it, and setup lays out the
 * background and an optional cover layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Puzzle;
using strange.extensions.signal.impl;
using Holoville.HOTween;


namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class LockPickPuzzleView : BasePuzzleView<LockPickPuzzleConfig>
    {
        private const string POSITION = "position";
        private const int SPACE_BETWEEN_PINS = 200;

        [SerializeField]
        private Transform _cover;

        [SerializeField]
        private Image _imageLockPick;

        [SerializeField]
        private RectTransform _panelLockPickTransform;

        private List<LockPinSlotView> _lockPins;
        private List<LockPinSlotView> LockPins
        {
            get
            {
                if (_lockPins == null)
                {
                    // Includes inactive children. The list order fixes the pin indexes sent to the
                    // mediator.
                    _lockPins = _panelLockPickTransform.GetComponentsInChildren<LockPinSlotView>(true).ToList();

                    _lockPins.ForEach(lockPin =>
                    {
                        lockPin.PinButtonClickedSignal.AddListener(PinClicked);
                        lockPin.PinMovedUpSignal.AddListener(PinMovedUp);
                    });
                }

                return _lockPins;
            }
        }

        internal Signal<int> PinClickeSignal = new Signal<int>();

        internal Signal<int> PinMovedUpSignal = new Signal<int>();

        private void PinClicked(LockPinSlotView lockPinSlotView)
        {
            Vector3 targetPosition = _imageLockPick.transform.position.ReplaceX(lockPinSlotView.transform.position.x);
            // The index is sent only after the 0.25 s slide, so the pin reacts once the pick
            // reaches it.
            HOTween.To(_imageLockPick.transform, 0.25f, new TweenParms()
                .Prop(POSITION, targetPosition)
                .OnComplete(() => PinClickeSignal.Dispatch(LockPins.IndexOf(lockPinSlotView))
                )
            );
        }

        private void PinMovedUp(LockPinSlotView lockPinSlotView)
        {
            PinMovedUpSignal.Dispatch(LockPins.IndexOf(lockPinSlotView));
        }

        public void SetNumberOfPins(int amount)
        {
            int initialCuont = LockPins.Count;
            for (int i = 0; i < LockPins.Count; i++)
            {
                // Once i reaches amount, each pass removes the element at that index and steps
                // back, until Count equals amount. With amount at or above Count, nothing is
                // removed.
                if (i >= amount)
                {
                    LockPinSlotView removedLockpin = LockPins[i];
                    LockPins.RemoveAt(i);
                    i--;
                    // DestroyImmediate removes the pin within this call rather than at the end of
                    // the frame.
                    DestroyImmediate(removedLockpin.gameObject);
                }
            }

            // Shifts the remaining pins right by half the removed width. For example, 5 pins
            // trimmed to 3 gives 2 × 200 × 0.5 = 200.
            float offset = (initialCuont - LockPins.Count) * SPACE_BETWEEN_PINS * 0.5f;

            foreach (LockPinSlotView lockPin in LockPins)
            {
                RectTransform rectTransform = lockPin.GetComponent<RectTransform>();
                rectTransform.anchoredPosition = rectTransform.anchoredPosition.ReplaceX(rectTransform.anchoredPosition.x + offset);
            }
        }

        public override void SetupPuzzleView(LockPickPuzzleConfig config, Dictionary<string, Sprite> sprites, float scaleFactor)
        {
            // Set first because SetBackground and CreateGameObjectAndAttachImage scale by it.
            this.scaleFactor = scaleFactor;
            SetBackground(config, sprites);
            if(config.CoverLayer != null)
            {
                // The placeholder image is hidden, and the cover layer sprite is drawn as a child
                // instead.
                _cover.GetComponent<Image>().enabled = false;
                Image coverImage = CreateGameObjectAndAttachImage(config.CoverLayer, sprites, _cover);
                // Replaces the local position set on creation with an anchored position.
                coverImage.rectTransform.anchoredPosition = config.CoverLayer.Origin * scaleFactor;
            }
        }

        public void MovePinUp(int index)
        {
            LockPins[index].Move(true);
        }

        public void ResetPins()
        {
            LockPins.ForEach(lockpin => lockpin.Move(false));
        }
    }
}
