namespace Alsanor.HiddenGame.Controller.Common
{
	using System.Text.RegularExpressions;
    using System;
    using UnityEngine;
    using strange.extensions.command.impl;
	using Alsanor.HiddenGame.Constants;
	using Alsanor.HiddenGame.Model.Localization;
	using Alsanor.HiddenGame.Model.Player;
	using Alsanor.HiddenGame.Service;
	using Alsanor.HiddenGame.Util;
    
	public class InitGameSettingsCommand : Command
	{
		private const string REGEX_IOS_VERSION_NUMBER = "iPhone OS (\\d+)";
		private const int IOS_VERSION_NOTIFICATION_REQUEST_NEEDED = 8;

		[Inject]
		public IStorageService StorageService { get; set; }
	
		public override void Execute()
		{
			GameSettings gameSettings = LoadOrCreateSettings();
        	
			// The settings are bound cross-context so that other contexts inject this same
			// instance.
			injectionBinder.Bind<GameSettings>().ToValue(gameSettings).CrossContext();
			Localization.Language = gameSettings.Language;
		}
        
		private GameSettings LoadOrCreateSettings()
		{
			GameSettings gameSettings = StorageService.LoadSettings();
        	
			if(gameSettings == null)
			{
				// Defaults apply only to a fresh install. Stored settings keep their values.
				gameSettings = new GameSettings ();
        		
				//Make sure in editor sounds are off by default (they are way too loud)
				gameSettings.MuteMusic = Application.isEditor;

				SystemLanguage sysLang = Application.systemLanguage;
				// If the system language is unsupported, the GameSettings default language stays.
				if(Array.Exists(SupportedLanguages.languages, l => l == sysLang))
				{
					gameSettings.Language = sysLang;
				}
			}

			// Only turns notifications on, never off. Android always allows them.
			if (! gameSettings.AllowNotifications)
			{
				if (Application.platform == RuntimePlatform.Android)
				{
					gameSettings.AllowNotifications = true;
				}
				else if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					Match match = Regex.Match (SystemInfo.operatingSystem, REGEX_IOS_VERSION_NUMBER);
					if (match.Success)
					{
						// iOS below major version 8 needs no permission request, so it is allowed
						// directly. On 8 and above the flag stays false. The regex captures all
						// digits of the major version, so "iPhone OS 10" reads as 10.
						gameSettings.AllowNotifications = int.Parse (match.Groups [1].Value) < IOS_VERSION_NOTIFICATION_REQUEST_NEEDED;
					}
				}
			}

			return gameSettings;
		}
	}
}
