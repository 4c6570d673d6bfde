/*
 * Execute is empty, so running this command has no effect.
 */
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.GlobalMap
{
	public class GlobalMapStartCommand : Command
	{
		public GlobalMapStartCommand ()
		{
		}

		public override void Execute ()
		{
		}
	}
}
