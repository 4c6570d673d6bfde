/*
 * Base for music commands: PlayMusic triggers the named clip on the Music playlist, then sets the
 * playing source to loop.
 */
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Audio
{
    public abstract class PlayMusicCommand : Command
    {
        protected PlayMusicCommand()
            : base()
        {
        }

        protected void PlayMusic(string name)
        {
            MasterAudio.TriggerPlaylistClip("Music", name);
            PlaylistController.InstanceByName("Music").CurrentPlaylistSource.loop = true;
        }
    }
}
