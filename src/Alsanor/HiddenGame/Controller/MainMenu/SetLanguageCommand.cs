/*
 * Switches the game language to the injected SystemLanguage. It sets the active localization and
 * the stored setting, and tracks a language_change event with the ISO code. It then reloads the
 * player's current episode and saves the settings.
 */
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.HiddenGame.Controller.Notifications;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Controller.MainMenu
{
    public class SetLanguageCommand : Command
    {
        #region Injectors

        [Inject]
        public SystemLanguage SystemLanguage { get; set; }

        [Inject]
        public LoadEpisodeSignal LoadEpisodeSignal { get; set; }

		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public GameSettings GameSettings { get; set; }

		[Inject]
		public SaveSettingsSignal SaveSettingsSignal { get; set; }

		[Inject]
		public ITrackingService TrackingService { get; set; }


		#endregion

        public override void Execute()
        {
            Localization.Language = SystemLanguage;

			GameSettings.Language = SystemLanguage;
			TrackingService.TrackEvent("language_change", SystemLanguage.ToIsoCode());

			// The episode is reloaded only after the language is set, so its load runs under the
			// new language.
			LoadEpisodeSignal.Dispatch(Player.CurrentEpisodeId);

			SaveSettingsSignal.Dispatch();
		}
    }
}
