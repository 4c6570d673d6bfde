/*
 * Turns tutorials off by clearing GameSettings.IsTutorialEnabled. After that, the tutorial check
 * commands here return early without showing any step.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
	public class DisableTutorialCommand : Command
	{
        [Inject]
        public GameSettings GameSettings { get; set; }

        public override void Execute ()
        {
            GameSettings.IsTutorialEnabled = false;
		}
	}
	
}
