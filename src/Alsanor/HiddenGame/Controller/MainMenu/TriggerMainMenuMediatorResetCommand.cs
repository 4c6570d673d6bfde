/*
 * Dispatches MainMenuMediatorResetSignal with no arguments and completes straight away, leaving
 * the reset to its listeners.
 */
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.MainMenu
{
    public class TriggerMainMenuMediatorResetCommand : Command
    {
        [Inject]
        public MainMenuMediatorResetSignal MainMenuMediatorResetSignal { get; set; }

        public override void Execute()
        {
            MainMenuMediatorResetSignal.Dispatch();
        }
    }
}
