/*
 * Relays the pause menu's continue and quit button clicks as signals that other code subscribes
 * to.
 */
using Alsanor.HiddenGame.Views.Common;
using Alsanor.HiddenGame.Views.MainMenu;
using strange.extensions.signal.impl;
using UnityEngine;

using Object = UnityEngine.Object;

namespace Alsanor.HiddenGame.Views.HOScene {
    public class PauseView : BaseView {
        [SerializeField]
        private ButtonView _continueButton;
        [SerializeField]
        private ButtonView _quitButton;

        /// <summary>
        /// Readonly, so subscribers always stay attached to the same signal instance.
        /// </summary>
        public readonly Signal ContinueButtonClickedSignal = new Signal();
        public readonly Signal QuitButtonClickedSignal = new Signal();

        protected override void Start() {
            _continueButton.Button.onClick.AddListener(() => ContinueButtonClickedSignal.Dispatch()); 
            _quitButton.Button.onClick.AddListener(() => QuitButtonClickedSignal.Dispatch());
        }
    }
}
