/*
 * Loads the episode gate scene through the base load-and-retain flow, replacing the current scene
 * rather than adding to it. It enables the gate's buttons once the context is handled.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Controller.HO;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Setup;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Controller.MainMenu
{
    public class ShowEpisodeGateCommand : LoadAndRetainUntilContextStartedCommand
    {
        [Inject]
        public EnableEpisodeGateButtonsSignal EnableEpisodeGateButtonsSignal { get; set; }

        protected override MainView MainView
        {
            get { return MainView.EpisodeGateScene; }
        }

        protected override bool LoadAdditively
        {
            // False means non-additive loading, unlike the item shop, which loads on top of the
            // current scene.
            get { return false; }
        }

        protected override void HandleContextAction(HiddenBaseContext context)
        {
            // Base handling runs before the buttons are enabled.
            base.HandleContextAction(context);

            EnableEpisodeGateButtonsSignal.Dispatch();
        }
    }
}
