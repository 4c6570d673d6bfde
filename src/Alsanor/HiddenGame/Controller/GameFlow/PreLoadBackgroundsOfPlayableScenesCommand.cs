/*
 * Asks the loader service to preload the background of every playable scene in the player's
 * current episode, passing no completion callback.
 */
using System.Linq;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public class PreLoadBackgroundsOfPlayableScenesCommand : Command
	{
		public PreLoadBackgroundsOfPlayableScenesCommand ()
		{
		}

		[Inject]
		public ILoaderService LoaderService { get; set; }

		[Inject]
		public Player Player { get; set; }

	    public override void Execute ()
		{
			// The query is lazy and runs once when the loop enumerates it. Scenes that are not
			// playable are skipped.
			var playableScenes = 
				from s in Player.CurrentEpisode.FindAllItems<Scene>()
					where s.Playable
					select s;

			foreach (var playableScene in playableScenes) {
				this.LoaderService.LoadSceneBackground (playableScene, null);
			}
		}
	}
}
