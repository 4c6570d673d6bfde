namespace Alsanor.HiddenGame.Controller.Common
{
    /// <summary>
    /// Fetches the configs in forced mode.
    /// </summary>
    public class ForceFetchConfigsCommand : FetchConfigsCommand
    {
        /// <summary>
        /// true selects forced fetch in ConfigService.FetchConfigs.
        /// </summary>
        protected override bool FetchMode { get { return true; } }
    }
}
