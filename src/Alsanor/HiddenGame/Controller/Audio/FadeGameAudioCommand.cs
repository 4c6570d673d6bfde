/*
 * Fades every playlist to full volume when the injected flag is true and to silence when it is
 * false. The fade lasts FadeTime, 0.25 by default, which subclasses can override.
 */
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Audio
{
    public class FadeGameAudioCommand : Command
    {
        [Inject]
        public bool Status { get; set; }

        protected virtual float FadeTime
        {
            get { return 0.25f; }
        }

        public override void Execute()
        {
            MasterAudio.FadeAllPlaylistsToVolume(Status ? 1 : 0, FadeTime);
        }
    }
}
