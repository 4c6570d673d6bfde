/*
 * Applies named commands to a player and reports whether the player needs saving; only SetCash
 * changes anything, other known names get a "not implemented" result and unknown names a "doesn't
 * exist" result.
 */
using System;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.Services.KeyValueStore;

namespace Alsanor.HiddenGame.Service {
	public class AACommandProcessor : ICommandProcessor {
		
		enum Command {
			SetCash, CurrentEpisodeId, Energy, Xp
		}
		private Player player;

		public AACommandProcessor(Player player) {
			this.player = player;
		}
		
		public bool ProcessCommand (SbsCommand command) {
			bool needsSave = false;
			try {
				// Enum.Parse is case-sensitive and also accepts numeric strings, so "0" acts as
				// SetCash; an unparseable or null name throws an ArgumentException that is caught
				// below.
				Command cmd = (Command) Enum.Parse(typeof(Command), command.name);
				switch (cmd) {
				case Command.SetCash: 
					AlsanorDebug.Log("set cash to " + (int) command.args[0]);
					player.Cash = (int) command.args[0];
					needsSave = true;
					break;
				default:
					AlsanorDebug.Log(command.name);
					command.result = "not implemented";
					break;
				}
			} catch (ArgumentException) {
				AlsanorDebug.Log(command.name);
				command.result = "doesn't exist";
			}
			return needsSave;
		}
	}
}
