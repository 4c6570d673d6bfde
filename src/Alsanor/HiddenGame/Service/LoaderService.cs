/*
 * Sends each call to one of two loaders it owns. Episodes that GameConstants.IsBundledEpisode
 * marks as bundled load through a WWWLoader reading StreamingAssets; all others load through
 * AAContentLoader reading the download folder. Because each loader keeps its own
 * pending-background table, waiting requests are shared only within one loader.
 */
using System;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Characters;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;
using UnityEngine;

namespace Alsanor.HiddenGame.Service
{
    public class LoaderService : ILoaderService
    {
        private BaseLoader _bundledLoader = new WWWLoader(true);
        private BaseLoader _dynamicLoader = new AAContentLoader();

        #region public API

        public void LoadSceneData(Scene scene, Action<AssetBundle> callback)
        {
            GetLoader(scene.Episode.Id).LoadSceneData(scene, callback);
        }

        public void LoadEpisode(string episodeId, Action<Episode> callback, bool loadEpisodeDataAsWell)
        {
            GetLoader(episodeId).LoadEpisode(episodeId, callback, loadEpisodeDataAsWell);
        }

        public void LoadSceneBackground(Scene scene, Action<SceneBackground> callback)
        {
            GetLoader(scene.Episode.Id).LoadSceneBackground(scene, callback);
        }

        public void LoadPuzzle<T>(ITask puzzleTask, Action<T> callback) where T : PuzzleData
        {
            GetLoader(puzzleTask.Episode.Id).LoadPuzzle(puzzleTask, callback);
        }

        public void LoadCharacterData(string speakerId, string episodeId, Action<CharacterData> callback)
        {
            BaseLoader myLoader = _dynamicLoader;
            // Main characters use the bundled loader even inside downloaded episodes, because
            // their data path does not depend on the episode.
            if (GameConstants.IsBundledEpisode(episodeId) || GameConstants.IsMainCharacter(speakerId))
            {
                myLoader = _bundledLoader;
            }
            
            myLoader.LoadCharacterData(speakerId, episodeId, callback);
        }

        public void LoadGlobalMapIcon(string episodeId, Action<Sprite> callback)
        {
            // Map icons always come from the download folder, whether or not the episode is
            // bundled.
            _dynamicLoader.LoadGlobalMapIcon(episodeId, callback);
        }

        #endregion

        #region private

        private ILoaderService GetLoader(string episodeId)
        {
            return GameConstants.IsBundledEpisode(episodeId) ? _bundledLoader : _dynamicLoader;
        }

        #endregion
    }
}
