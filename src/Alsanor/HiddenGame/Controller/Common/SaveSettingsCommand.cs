/*
 * Mirrors the player save for game settings. It stamps the start time, saves asynchronously,
 * broadcasts GameSettingsUpdatedSignal at once, and logs the elapsed seconds as a warning when the
 * save completes.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Util;
using Alsanor.Threadsafe;
using Promises;

namespace Alsanor.HiddenGame.Controller.Common
{
	public class SaveSettingsCommand : Command
	{
		#region Dependencies
		[Inject]
		public Model.Player.GameSettings GameSettings { get; set; }

		[Inject]
		public IStorageService StorageService { get; set; }

		[Inject]
		public GameSettingsUpdatedSignal GameSettingsUpdatedSignal { get; set; }
		#endregion

		DateTime _time;

		#region implemented abstract members of Command

		public override void Execute ()
		{
			_time = Time.UtcNow();
			StorageService.SaveSettingsAsync(GameSettings).OnFulfilled += SettingsSaved;
			GameSettingsUpdatedSignal.Dispatch(GameSettings);

		}

		void SettingsSaved (bool result)
		{
			AlsanorDebug.LogWarning (TimeHelper.SecondsSinceStartup, Time.UtcNow().Subtract(_time).TotalSeconds);
		}


		#endregion
	}
}
