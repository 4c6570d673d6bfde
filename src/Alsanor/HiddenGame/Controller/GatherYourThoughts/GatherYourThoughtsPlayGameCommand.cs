/*
 * Starts the gather-your-thoughts game and keeps the command retained until the end-game signal
 * arrives. It then removes its listener and releases, so the command only finishes when the game
 * ends.
 */
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.GatherYourThoughts
{
	public class GatherYourThoughtsPlayGameCommand : Command
	{
		public GatherYourThoughtsPlayGameCommand ()
		{
		}

		[Inject]
		public GatherYourThoughtsStartGameSignal GatherYourThoughtsStartGameSignal { get; set; }

		[Inject]
		public GatherYourThoughtsEndGameSignal GatherYourThoughtsEndGameSignal { get; set; }

		public override void Execute ()
		{
			Retain ();
			this.GatherYourThoughtsStartGameSignal.Dispatch ();
			this.GatherYourThoughtsEndGameSignal.AddListener (HandleGatherYourThoughtsEndGameSignal);
		}

		private void HandleGatherYourThoughtsEndGameSignal ()
		{
			this.GatherYourThoughtsEndGameSignal.RemoveListener (HandleGatherYourThoughtsEndGameSignal);
			Release();
		}
	}
}
