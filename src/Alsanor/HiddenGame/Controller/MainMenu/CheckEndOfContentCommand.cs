/*
 * Stops the flow with an end-of-content popup when no episode follows the player's current one.
 * Execute shows the popup and fails the command. The popup's single button hides the popup and
 * dispatches LoadMainMenuSceneSignal.
 */
using strange.extensions.command.impl;
using UnityEngine.Events;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Controller.MainMenu
{
    public class CheckEndOfContentCommand : Command
    {
        /// <summary>
        /// Filled lazily by the popup property; a null buttonCallbacks marks it as not yet set up.
        /// </summary>
        private PopupConfig _popup;

        private PopupConfig popup
        {
            get
            {
                if (null == _popup.buttonCallbacks)
                {
                    _popup.id = GenericPopUpId.EndOfContent;
                    _popup.buttonCallbacks = new UnityAction[] { ButtonClicked };
                }

                // Replaced on every read, so the single button is enabled each time the popup is
                // shown or hidden.
                _popup.buttonStates = new bool[] { true };

                return _popup;
            }
        }

        #region Injectors

        [Inject]
        public Model.Player.Progress.Player Player { get; set; } 

        [Inject]
        public ShowGenericPopupSignal ShowGenericPopupSignal { get; set; }

        [Inject]
        public IEpisodeManager EpisodeManager { get; set; }

        [Inject]
        public LoadMainMenuSceneSignal LoadMainMenuSceneSignal { get; set; }

        #endregion

        public override void Execute()
        {
            // A result of -1 from GetNextEpisodeIndex is treated as having no following episode.
            if (EpisodeManager.GetNextEpisodeIndex(Player.CurrentEpisode.Id) == -1)
            {
                ShowGenericPopupSignal.Dispatch(true, popup);
                Fail();
            }
        }

        private void ButtonClicked ()
        {
            ShowGenericPopupSignal.Dispatch(false, popup);

            LoadMainMenuSceneSignal.Dispatch();
        }
    }
}
