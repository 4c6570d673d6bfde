/*
 * Applies the injected on/off status to the mobile-downloads setting and persists it. The save
 * signal fires only when the stored value actually changes, so repeating the same status causes no
 * write.
 */
using Alsanor.HiddenGame.Model.Player;
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Audio
{
	public class ToggleAllowMobileDownloadsCommand : Command
	{
		public ToggleAllowMobileDownloadsCommand ()
		{
		}

		[Inject]
		public bool Status { get; set; }

		[Inject]
		public GameSettings GameSettings { get; set; }

		[Inject]
		public SaveSettingsSignal SaveSettingsSignal { get; set; }

	    public override void Execute ()
	    {
	        // Comparing first means that a repeated toggle to the same state neither rewrites the
	        // setting nor dispatches a save.
	        if (this.GameSettings.AllowMobileDownloads != Status)
	        {
	            this.GameSettings.AllowMobileDownloads = Status;
	            this.SaveSettingsSignal.Dispatch();
	        }
	    }
	}
}
