/*
 * Starts the current episode's map music on the Music playlist, looping, through the shared
 * PlayMusic helper.
 */
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Controller.Audio
{
    public class PlayEpisodeMapMusicCommand : PlayMusicCommand
    {
        [Inject]
        public Player Player { get; set; }
        
        public override void Execute()
        {
            PlayMusic(Player.CurrentEpisode.EpisodeAudio.EpisodeMapMusicName);
        }
    }
}
