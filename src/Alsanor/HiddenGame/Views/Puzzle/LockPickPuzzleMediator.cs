/*
 * Checks a lock-pick sequence. The required order comes from the current task's item as a digit
 * string, and each pin pressed is appended as its 1-based index. A prefix that still matches lifts
 * the pin; a mismatch clears the input and drops every pin. When a pin finishes rising and the
 * input equals the full sequence, the game ends.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class LockPickPuzzleMediator : BasePuzzleMediator<LockPickPuzzleView, LockPickPuzzleConfig>
    {
        private string _correctSequence;

        private string _enteredSequence;

        private string CorrectSequence
        {
            get
            {
                // Built on first use and cached. For example, a sequence of 3, 1, 2 becomes "312".
                if (string.IsNullOrEmpty(_correctSequence))
                {
                    _correctSequence = string.Empty;
                    foreach (int i in ((LockPickPuzzleTask)Player.CurrentTask).Item.Sequence)
                    {
                        _correctSequence += i.ToString();
                    }
                }

                return _correctSequence;
            }
        }

        public override void OnRegister()
        {
            base.OnRegister();
            View.PinClickeSignal.AddListener(PinUpdated);
            View.PinMovedUpSignal.AddListener(PinMovedUp);
        }

        protected override void SetupPuzzleView(PuzzleConfig config, Dictionary<string, Sprite> sprites)
        {
            base.SetupPuzzleView(config, sprites);
            // One pin per character of the sequence.
            View.SetNumberOfPins(CorrectSequence.Length);
        }

        private void PinUpdated(int pinIndex)
        {
            // Starts from null, which concatenates like an empty string.
            _enteredSequence += TranslateButtonIndexToSequence(pinIndex);

            // Prefix test. With "312", entering "31" matches and lifts the pin, while "32" fails
            // and resets.
            if (Regex.IsMatch(CorrectSequence, "^" + _enteredSequence))
            {
                View.MovePinUp(pinIndex);
            }
            else
            {
                _enteredSequence = string.Empty;
                View.ResetPins();
            }
        }

        private void PinMovedUp(int pinIndex)
        {
            // Checked each time a pin reaches the top, so the game ends only after the final pin's
            // animation.
            if (CorrectSequence.Equals(_enteredSequence))
            {
                EndGame();
            }
        }

        private string TranslateButtonIndexToSequence(int pinIndex)
        {
            // Pins are 0-based in the view and the sequence is 1-based, so pin 0 adds "1".
            return (pinIndex + 1).ToString();
        }
    }
}
