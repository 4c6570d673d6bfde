/*
 * Plays the injected clip name once on the SFX playlist.
 */
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Audio
{
    public class PlaySFXCommand : Command
    {
        [Inject]
        public string SFXName { get; set; }

        public override void Execute()
        {
            MasterAudio.TriggerPlaylistClip("SFX", SFXName);
        }
    }
}
