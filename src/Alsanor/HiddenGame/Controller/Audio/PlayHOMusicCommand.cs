/*
 * Picks HO scene music: the current task's variation track if one is set, else a random entry from
 * the episode's HO list, else map_a.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Controller.Audio
{
    public class PlayHOMusicCommand : PlayMusicCommand
    {
        [Inject]
        public Player Player { get; set; }

        public override void Execute()
        {
            List<string> songs = Player.CurrentEpisode.EpisodeAudio.HOSceneMusicNames;

            if (Player.CurrentTask != null && !string.IsNullOrEmpty(Player.CurrentTask.VariationName))
            {
                PlayMusic(Player.CurrentTask.VariationName);
            }
            else if (songs.Count > 0) 
            {
                // The upper bound of Range is exclusive, so with 3 names the index is 0, 1 or 2.
                int index = Random.Range(0, Player.CurrentEpisode.EpisodeAudio.HOSceneMusicNames.Count);
                PlayMusic(Player.CurrentEpisode.EpisodeAudio.HOSceneMusicNames[index]);
            }
            else
            {
                PlayMusic("map_a");
            }
        }
    }
}
