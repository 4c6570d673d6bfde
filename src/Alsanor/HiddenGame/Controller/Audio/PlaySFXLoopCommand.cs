/*
 * Starts the named SFX clip looping when the injected flag is true. When it is false, it stops the
 * whole SFX playlist, not only that clip.
 */
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Audio
{
    public class PlaySFXLoopCommand : Command
    {
        [Inject]
        public string SFXName { get; set; }

        [Inject]
        public bool Toogle { get; set; }

        public override void Execute()
        {
            if (Toogle)
            {
                MasterAudio.TriggerPlaylistClip("SFX", SFXName);
                PlaylistController.InstanceByName("SFX").CurrentPlaylistSource.loop = true;
            }
            else
            {
                MasterAudio.StopPlaylist("SFX");
            }
        }
    }
}
