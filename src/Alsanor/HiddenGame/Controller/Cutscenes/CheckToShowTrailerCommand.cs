/*
 * Fails the command and shows the episode gate when the current episode is a bundled one; any
 * other episode passes through.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Constants;

namespace Alsanor.HiddenGame.Controller.Cutscenes
{
	public class CheckToShowTrailerCommand : Command
	{
		#region Dependencies
		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public ShowEpisodeGateSignal ShowEpisodeGateSignal { get; set; }
		#endregion

		#region implemented abstract members of Command

		public override void Execute ()
		{
			if (GameConstants.IsBundledEpisode(Player.CurrentEpisode.Id)) {
				// Fail is called before the gate signal is dispatched.
				Fail ();
				ShowEpisodeGateSignal.Dispatch ();
			}
		}

		#endregion


	}
}
