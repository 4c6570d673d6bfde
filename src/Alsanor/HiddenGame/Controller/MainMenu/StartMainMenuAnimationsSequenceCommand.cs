/*
 * Opens the main-menu animation sequence by clearing MainMenuAnimationsShown and dispatching
 * DisableInputSignal with true. EnableMainMenuInputCommand later reverses this by dispatching
 * false.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player;

namespace Alsanor.HiddenGame.Controller.MainMenu
{
    public class StartMainMenuAnimationsSequenceCommand: Command
    {
        [Inject]
        public DisableInputSignal DisableInputSignal { get; set; }

        [Inject]
        public GameState GameState { get; set; }

        public override void Execute()
        {
            GameState.MainMenuAnimationsShown = false;
            DisableInputSignal.Dispatch(true);
        }
    }
}
