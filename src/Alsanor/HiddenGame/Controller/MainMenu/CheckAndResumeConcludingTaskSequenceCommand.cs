/*
 * Fails when main-menu animations have already been shown, which stops the command sequence it
 * runs in; otherwise it completes and the sequence goes on.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player;

namespace Alsanor.HiddenGame.Controller.MainMenu
{
    public class CheckAndResumeConcludingTaskSequenceCommand: Command
    {
        [Inject]
        public GameState GameState { get; set; }

        public override void Execute()
        {
            if (GameState.MainMenuAnimationsShown)
            {
                Fail();
            }
        }
    }
}
