/*
 * Chooses puzzle music: the puzzle's variation track if set, otherwise a random track from the
 * episode's puzzle list.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.Audio
{
    public class PlayPuzzleSceneMusicCommand : PlayMusicCommand
    {
        [Inject]
        public Player Player { get; set; }

        public override void Execute()
        {
            List<string> songs = Player.CurrentEpisode.EpisodeAudio.PuzzleSceneMusicNames;
            
            // The current task's item must be a Puzzle; any other type makes the cast throw.
            Puzzle puzzle = (Puzzle)Player.CurrentTask.Item;

            // With no variation and an empty list, nothing is triggered and the music already
            // playing continues.
            if (!string.IsNullOrEmpty(puzzle.VariationName))
            {
                PlayMusic(puzzle.VariationName);
            }
            else if (songs.Count > 0)
            {
                PlayMusic(songs[Random.Range(0, songs.Count)]);
            }

        }
    }
}
