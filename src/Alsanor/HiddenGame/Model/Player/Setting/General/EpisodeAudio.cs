/*
 * Holds the music track names an episode uses, grouped by hidden-object, puzzle and cinematic
 * scenes plus one map track, and offers a combined list that LitJson skips when saving.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace Alsanor.HiddenGame.Model.Player.Setting.General{
  public class EpisodeAudio {
        public string EpisodeMapMusicName = string.Empty;
        public List<string> HOSceneMusicNames = new List<string>();
        public List<string> PuzzleSceneMusicNames = new List<string>();
        public List<string> CinematicSceneMusicNames = new List<string>();

        // Don't save and serialize
        [JsonIgnore]
        public List<string> AllMusicNames
        {
            get
            {
                // Built afresh on each read from the three scene lists and then the map track,
                // with duplicates dropped, so edits to the returned list never reach the stored
                // lists.
                List<string> allSceneMusicNames = new List<string>();

                allSceneMusicNames.AddRange(HOSceneMusicNames);
                allSceneMusicNames.AddRange(PuzzleSceneMusicNames);
                allSceneMusicNames.AddRange(CinematicSceneMusicNames);
                allSceneMusicNames.Add(EpisodeMapMusicName);

                return allSceneMusicNames.Distinct().ToList();
            }
        }
    }
}
