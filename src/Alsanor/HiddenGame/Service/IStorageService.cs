/*
 * Declares persistence for the player, global episode progress, settings and per-episode progress.
 * Each has a blocking save, a promise-returning save and a load. Generic keyed Load, Save and
 * SaveAsync methods take an optional usingTypeInfo flag. A further Load reads a named file into an
 * SbsDictionary.
 */
using System.Collections.Generic;
using Promises;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.Services.Core.Data;

namespace Alsanor.HiddenGame.Service
{
	public interface IStorageService
	{
		#region Player
		Promise<bool> SavePlayerAsync(Player player);
		void SavePlayer(Player player);
		Player LoadPlayer();

		Promise<bool> SaveGlobalProgressAsync(Dictionary<string, GlobalEpisodeProgress> globalProgress);
		void SaveGlobalProgress(Dictionary<string, GlobalEpisodeProgress> globalProgress);
		/// <summary>
		/// Returns global progress in the same string-keyed dictionary shape that both save methods
		/// take.
		/// </summary>
		Dictionary<string, GlobalEpisodeProgress> LoadGlobalProgress();
		#endregion
		
		#region Settings
		Promise<bool> SaveSettingsAsync(GameSettings gameSettings);
		void SaveSettings(GameSettings gameSettings);
		GameSettings LoadSettings();
		#endregion
		
		#region Generic
		Promise<bool> SaveEpisodeProgressAsync(EpisodeProgress episodeProgress);
		void SaveEpisodeProgress(EpisodeProgress episodeProgress);
		EpisodeProgress LoadEpisodeProgress(string episodeId);
		
		T Load<T>(string key, bool usingTypeInfo = false);
		Promise<bool> SaveAsync<T>(string key, T data, bool usingTypeInfo = false);
		bool Save<T>(string key, T data, bool usingTypeInfo = false);
		SbsDictionary Load(string fileName);
		#endregion
	}
}
