/*
 * Asks the config service to fetch configs in non-forced mode; a subclass that overrides FetchMode
 * to true turns the same call into a forced fetch.
 */
namespace Alsanor.HiddenGame.Controller.Common
{
    using strange.extensions.command.impl;
    
    using Alsanor.HiddenGame.Service.Configuration;

    public class FetchConfigsCommand : Command
    {
        protected virtual bool FetchMode { get { return false; } }

        [Inject]
        public IConfigService ConfigService { get; set; }

        public override void Execute()
        {
            ConfigService.FetchConfigs(FetchMode);
        }
    }
}
