/*
 * Applies the injected status to the debug-unlock flag in the game settings, saving settings only
 * when the flag differs from the stored value.
 */
using Alsanor.HiddenGame.Model.Player;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Controller.Audio
{
	public class ToggleDebugMenuCommand : Command
	{
		public ToggleDebugMenuCommand ()
		{
		}

		[Inject]
		public bool Status { get; set; }

		[Inject]
		public GameSettings GameSettings { get; set; }

		[Inject]
        public SaveSettingsSignal SaveSettingsSignal { get; set; }

        [Inject]
        public TutorialConfigManager TutorialConfigManager { get; set; }
        
        [Inject]
        public SaveCurrentPlayerSignal SaveCurrentPlayerSignal { get; set; }

	    public override void Execute ()
	    {
	        // A repeated toggle to the same state leaves the setting alone and dispatches nothing.
	        if (this.GameSettings.DebugUnlocked != Status)
	        {
	            this.GameSettings.DebugUnlocked = this.Status;
	            this.SaveSettingsSignal.Dispatch();
	        }
        }
	}
}
