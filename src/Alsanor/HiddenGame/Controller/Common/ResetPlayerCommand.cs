/*
 * Wipes all local player state. It unloads and clears the current episode, deletes every
 * PlayerPrefs key, removes every file and subdirectory under the persistent data path, and finally
 * resets the in-memory Player.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Localization;
using UnityEngine;
using System.IO;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Controller.Common
{
	public class ResetPlayerCommand : Command {

		#region Dependencies

		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public IStorageService StorageService { get; set; }

		#endregion

		#region implemented abstract members of Command

		public override void Execute () 
		{
			if (Player.CurrentEpisode != null)
			{
				if (Player.CurrentEpisode != null)
				{
					Player.CurrentEpisode.UnloadSceneData();
				}
				Player.CurrentEpisode = null;
			}
			ClearCache();
			ResetPlayer();
		}

		void ResetPlayer()
		{
			Player.Reset();
		}
			
		void ClearCache()
		{
			// Save flushes the now-empty preferences to disk.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			var files = Directory.GetFiles(Application.persistentDataPath);
			for (int i = 0; i < files.Length; i++)
			{
				File.Delete(files [i]);
			}
			var directories = Directory.GetDirectories(Application.persistentDataPath);
			for (int i = 0; i < directories.Length; i++)
			{
				// The second argument makes the delete recursive, so non-empty subdirectories are
				// removed with their contents.
				Directory.Delete(directories[i],true);
			}
		}
		#endregion
	}
}
