/*
 * A pause popup with a label, an icon, a continue button and a quit button whose clicks are
 * forwarded as signals.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class PuzzlePopupView : BaseView
    {
        [SerializeField]
        private Text _label;
        [SerializeField]
        private Image _icon;
        [SerializeField]
        private Button _button;
        [SerializeField]
        private Button _buttonQuit;

        public readonly Signal ContinueButtonClickedSignal = new Signal();
        public readonly Signal QuitButtonClickedSignal = new Signal();

        /// <summary>
        /// Holds the continue button's x position, saved while the quit button is hidden. A value
        /// of 0 means nothing has been saved.
        /// </summary>
        private float _positionContinueButton;

        public string LabelText
        {
            set
            {
                _label.text = value;
            }
        }

        public Sprite IconSprite
        {
            set
            {
                _icon.sprite = value;
            }
        }

        protected override void Start()
        {
            _button.onClick.AddListener(() => ContinueButtonClickedSignal.Dispatch());
            _buttonQuit.onClick.AddListener(() => QuitButtonClickedSignal.Dispatch());
        }

        /// <summary>
        /// Hiding quit centres the continue button: x=120 is saved and set to 0, and showing quit
        /// restores 120. If nothing was saved, showing leaves x unchanged. Hiding twice saves 0 the
        /// second time.
        /// </summary>
        public void ToggleQuitButton(bool status)
        {
            _buttonQuit.gameObject.SetActive(status);

            var pos = _button.GetRectTransform().anchoredPosition;
            if (status)
            {
                if (_positionContinueButton != 0)
                {
                    pos.x = _positionContinueButton;
                }
            }
            else
            {
                _positionContinueButton = pos.x;
                pos.x = 0;
            }
            _button.GetRectTransform().anchoredPosition = pos;
        }
    }
}
