/*
 * Callback-based contract for loading episodes, scene bundles and backgrounds, puzzles, character
 * data and map icons. Each result arrives through the callback, which may run before or after the
 * call returns. BaseLoader implements it, and LoaderService routes to BaseLoaders.
 */
using System;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Model.Characters;

namespace Alsanor.HiddenGame.Service
{
    public interface ILoaderService
    {
        void LoadSceneData(Scene scene, Action<UnityEngine.AssetBundle> callback);
        void LoadEpisode(string episodeId, Action<Episode> callback, bool loadEpisodeDataAsWell);
        void LoadSceneBackground(Scene scene, Action<SceneBackground> callback);
        void LoadPuzzle<T>(ITask puzzleTask, Action<T> callback) where T : PuzzleData;
        void LoadCharacterData(string speakerId, string episodeId, Action<CharacterData> callback);
        void LoadGlobalMapIcon(string episodeId, Action<UnityEngine.Sprite> callback);
    }
}
