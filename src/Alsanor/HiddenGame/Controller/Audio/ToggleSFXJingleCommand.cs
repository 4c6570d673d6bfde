/*
 * Mutes or unmutes the "SFX" and "Jingle" playlists together from the injected status, so one
 * setting covers both.
 */
using Alsanor.HiddenGame.Model.Player;
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Audio
{
	public class ToggleSFXJingleCommand : Command
	{
		public ToggleSFXJingleCommand ()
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
	        var mute = !this.Status;

	        if (mute)
	        {
	            MasterAudio.MutePlaylist("SFX");
	            MasterAudio.MutePlaylist("Jingle");
	        }
	        else
	        {
	            MasterAudio.UnmutePlaylist("SFX");
	            MasterAudio.UnmutePlaylist("Jingle");
	        }

	        // MuteSFX holds the inverse of Status for both playlists. The save is dispatched on
	        // every run, changed or not.
	        this.GameSettings.MuteSFX = mute;
	        this.SaveSettingsSignal.Dispatch();
		}
	}
}
