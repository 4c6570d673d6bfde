/*
 * Runs the SbsAdminTool command processing for the injected Player, wrapped in an
 * AACommandProcessor. It does this only while the SBS core service reports the Authenticated
 * state.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Controller
{
    public class ProcessSbsCommandsCommand : Command
    {
        [Inject]
        public Player Player { get; set; }

        [Inject]
        public ISbsCoreService SbsCoreService { get; set; }

        public override void Execute()
        {
            // In any other auth state the command does nothing and queues nothing for later.
            if (SbsCoreService.state == AuthState.Authenticated)
            {
                var processor = new AACommandProcessor(Player);
                Alsanor.Services.KeyValueStore.SbsAdminTool.ProcessCommands(processor);
            }
        }
    }
}
