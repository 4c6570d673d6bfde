/*
 * Plays the named clip on the Jingle playlist and, unless that playlist is muted, ducks the Music
 * playlist for the length of the clip now playing there.
 */
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Audio
{
    public class PlayJingleCommand : Command
    {
        [Inject]
        public string Name { get; set; }

        /// <summary>
        /// Both controllers are looked up by playlist name on each access rather than cached.
        /// </summary>
        private PlaylistController JinglePlaylistController
        {
            get
            {
                return PlaylistController.InstanceByName("Jingle");
            }
        }

        private PlaylistController MusicPlaylistController
        {
            get
            {
                return PlaylistController.InstanceByName("Music");
            }
        }

        public override void Execute()
        {
            MasterAudio.TriggerPlaylistClip("Jingle", Name);
            if (!JinglePlaylistController.isMuted)
            {
                MusicPlaylistController.DuckMusicForTime(JinglePlaylistController.CurrentPlaylistClip.length, 1f, 0.75f);
            }
        }
    }
}
