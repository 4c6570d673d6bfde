/*
 * Turns the "Music" playlist on or off from the injected status. The result is stored as the
 * inverted MuteMusic flag, and a settings save is dispatched on every run, even if nothing
 * changed.
 */
using Alsanor.HiddenGame.Model.Player;
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Audio
{
	public class ToggleMusicCommand : Command
	{
		public ToggleMusicCommand ()
		{
		}

		[Inject]
		public bool Status { get; set; }

		[Inject]
		public GameSettings GameSettings { get; set; }

		[Inject]
		public SaveSettingsSignal SaveSettingsSignal { get; set; }

        [Inject]
        public PlayEpisodeMapMusicSignal PlayEpisodeMapMusicSignal { get; set; }
        
		public override void Execute ()
		{
            var mute = !this.Status;
            if (mute)
            {
                MasterAudio.MutePlaylist("Music");
            }
            else
            {
                var playlist = PlaylistController.InstanceByName("Music");
                // Unmuting alone would stay silent while the playlist is stopped, so episode map
                // music is requested first when its active source is not playing.
                if (!playlist.ActiveAudioSource.isPlaying)
                {
                    this.PlayEpisodeMapMusicSignal.Dispatch();
                }
                MasterAudio.UnmutePlaylist("Music");
            }

			this.GameSettings.MuteMusic = mute;
			this.SaveSettingsSignal.Dispatch();
		}
	}
}
