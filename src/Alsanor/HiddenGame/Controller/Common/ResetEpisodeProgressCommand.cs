/*
 * Discards one episode's saved progress. It removes the episode from the player's episode list and
 * global progress, unloads the current episode and clears it, then saves a fresh, empty
 * EpisodeProgress under the same id.
 */
using strange.extensions.command.impl;
using System.Linq;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service;
using UnityEngine;

namespace Alsanor.HiddenGame.Controller.Common
{
	public class ResetEpisodeProgressCommand : Command
	{
	
		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public LoadEpisodeSignal LoadEpisodeSignal { get; set; }

		[Inject]
		public IStorageService StorageService { get; set; }
			
		#region implemented abstract members of Command

		string EpisodeId {
			get {
				if (data != null)
				{
					// The first string in the command data wins. If the data holds no string, the
					// id is null. The getter is re-evaluated on each use in Execute.
					return (string)((object[])data).FirstOrDefault(d => d is string);
				}
				return Player.CurrentEpisodeId;
			}
		}

		public override void Execute()
		{
			Player.AllEpisodeIds.Remove(EpisodeId);

			Player.CurrentEpisode.UnloadSceneData();
			// The current episode is cleared whatever id was reset.
			Player.CurrentEpisode = null; //needed if to replay first episode file were not loaded
			Player.GlobalProgress.Remove(EpisodeId);

			AlsanorDebug.Log("save empty progress "+EpisodeId);
			StorageService.SaveEpisodeProgressAsync(new EpisodeProgress(EpisodeId));
		}


		#endregion
	}
}
