/*
 * Builds the shared loading flows (episodes, scene data, scene backgrounds, puzzles, characters,
 * map icons) on two abstract primitives, LoadTextAsync and LoadAssetBundle, which each subclass
 * supplies for its storage. Most asset loads go through LoadBundleAndGetSingleAssetFromIt: one Job
 * loads a bundle, a second Job loads a single named asset of type T, the bundle is unloaded while
 * the asset is kept, and the callback gets the asset or null. Loaded scene backgrounds live in the
 * episode's SceneBackgrounds list, where MemoryManager destroys from index 0 first. Requests for a
 * background that is still loading share that load through backgroundCallbacks.
 */
using System;
using System.Collections;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Characters;
using Alsanor.HiddenGame.Model.Data;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;
using UnityEngine;
using System.Collections.Generic;
using Promises;

namespace Alsanor.HiddenGame.Service
{
    public abstract class BaseLoader : ILoaderService
    {
        /// <summary>
        /// Keyed by scene.Id and holding the combined callbacks of every request that waits on a
        /// background load still running; an entry exists only while that load runs.
        /// </summary>
        private Dictionary<string, Action<SceneBackground>> backgroundCallbacks = new Dictionary<string, Action<SceneBackground>>();

        #region public API

        public void LoadSceneData(Scene scene, Action<AssetBundle> callback)
        {
            // A bundle the scene already holds is handed back synchronously; otherwise each call
            // starts its own bundle load, with no sharing between concurrent calls.
            if (scene.Bundle != null)
            {
                callback.Invoke(scene.Bundle);
            }
            else
            {
                StartLoadSceneDataJob(scene, callback);
            }
        }

        public void LoadEpisode(string episodeId, Action<Episode> callback, bool loadEpisodeDataAsWell)
        {
            StartLoadEpisodeJob(episodeId, callback, loadEpisodeDataAsWell);
        }

        public void LoadSceneBackground(Scene scene, Action<SceneBackground> callback)
        {
            SceneBackground background = scene.Episode.GetSceneBackground(scene.CompleteId);
            if (background != null)
            {
                AlsanorDebug.Log("add scene background " + scene.CompleteId);
                // to be sure, that this is the last one to be unloaded
                scene.Episode.SceneBackgrounds.Remove(background);
                scene.Episode.SceneBackgrounds.Add(background);
                
                // A null callback is allowed here, and it is also allowed on the load path below.
                if(callback != null)
                {
                    callback.Invoke(background);
                }
            }
            else
            {
                if(backgroundCallbacks.ContainsKey(scene.Id))
                {
                    // Delegate combination: this request joins the load already running, and every
                    // waiting callback fires once when it finishes.
                    backgroundCallbacks[scene.Id] += callback;
                }
                else
                {
                    // The first request for this scene starts the load. If its callback is null,
                    // the entry holds null and the finished background is inserted at index 0,
                    // making it the first to be destroyed.
                    backgroundCallbacks[scene.Id] = callback;

                    AlsanorDebug.Log("load scene background " + scene.CompleteId);
                    
                    StartLoadSceneBackground(scene);
                }
            }
        }
        
        public void LoadPuzzle<T>(ITask puzzleTask, Action<T> callback) where T : PuzzleData
        {
            // The asset inside the puzzle bundle is looked up by the simple class name of T.
            string url = DataConstants.GetPuzzleDataBundleUrl(puzzleTask.Episode.Id, puzzleTask.Id);

            LoadBundleAndGetSingleAssetFromIt(url, typeof(T).Name, callback);
        }

        public void LoadCharacterData(string speakerId, string episodeId, Action<CharacterData> callback)
        {
            string characterDataPath = null;
            // Main characters come from a path that depends only on speakerId; others come from
            // the episode's character bundle. Either way the asset is named after speakerId.
            if (GameConstants.IsMainCharacter(speakerId))
            {
                characterDataPath = DataConstants.GetMainCharacterDataPath(speakerId);
            }
            else
            {
                characterDataPath = DataConstants.GetCharacterBundleUrl(episodeId, speakerId);
            }

            LoadBundleAndGetSingleAssetFromIt(characterDataPath, speakerId, callback);
        }

        public void LoadGlobalMapIcon(string episodeId, Action<Sprite> callback)
        {
            string spritePathUrl = DataConstants.GetEpisodeGlobalMapIconBundleUrl(episodeId);
            LoadBundleAndGetSingleAssetFromIt(spritePathUrl, episodeId, callback);
        }

        

        public virtual void LoadAudioClip(string relativeUrl, Action<AudioClip> callback)
        {
            // relativeUrl goes to WWW unchanged here; WWWLoader overrides this method to add its
            // prefix first.
            Promise.WithCoroutine<AudioClip>(() => LoadAudioClipRoutine(relativeUrl))
                .OnFulfilled += (result) =>
            {
                callback(result);
            };
        }
        #endregion

        public abstract void LoadTextAsync(string url, Action<string> callback);
        public abstract IEnumerator LoadAssetBundle(string url, Action<AssetBundle> callback);
        #region private

        #region episode

        private void StartLoadSceneDataJob(Scene scene, Action<AssetBundle> callback)
        {
            string sceneDataBundleUrl = DataConstants.GetSceneDataBundleUrl(scene.Episode.Id, scene.Id);
            // The caller gets the whole bundle and owns unloading it, unlike single-asset loads,
            // which unload the bundle themselves.
            Job.make(LoadAssetBundle(sceneDataBundleUrl, callback));
        }

        private void StartLoadEpisodeJob(string episodeId, Action<Episode> callback, bool loadEpisodeDataAsWell)
        {
            string episodeSettingUrl = DataConstants.GetEpisodeSettingUrl(episodeId);

            // The episode JSON is mapped to an Episode with LitJson. With loadEpisodeDataAsWell
            // set, the callback waits until the episode data bundle has been attached.
            LoadTextAsync(episodeSettingUrl, delegate(string episodeSettingJson)
            {
                AlsanorDebug.Log(episodeSettingJson, episodeSettingUrl);
                Episode episode = LitJson.JsonMapper.ToObject<Episode>(episodeSettingJson);

                if (loadEpisodeDataAsWell)
                {
                    LoadEpisodeData(episode, callback);
                }
                else
                {
                    callback.Invoke(episode);
                }
            });
        }

        private void LoadEpisodeData(Episode episode, Action<Episode> callback)
        {
            string url = DataConstants.GetEpisodeDataBundleUrl(episode.Id);
            // If the data bundle fails, this delegate still runs with null, so the callback gets
            // an episode whose Data is null.
            LoadBundleAndGetSingleAssetFromIt<EpisodeData>(url, DataConstants.GetEpisodeDataIdentifier(episode.Id)
                                                           , delegate(EpisodeData episodeData) 
                                                           {
                episode.Data = episodeData;
                callback.Invoke(episode);
                           });
        }

        #endregion

        #region scene background

        private void StartLoadSceneBackground(Scene scene)
        {
            string bgBundleUrl = DataConstants.GetSceneBackgroundBundleUrl(scene.Episode.Id, scene.Id);
            
            // The background asset inside the bundle is named "<episodeId>.<sceneId>".
            LoadBundleAndGetSingleAssetFromIt(bgBundleUrl, scene.Episode.Id + "." + scene.Id,  delegate(SceneBackground sceneBackground)
            {
                // A non-null entry means someone is waiting: the background is appended as most
                // recently used and all waiting callbacks run. Otherwise only null callbacks asked
                // for it, and it goes to the front of the list.
                if(backgroundCallbacks.ContainsKey(scene.Id) && backgroundCallbacks[scene.Id] != null)
                {
                    scene.Episode.SceneBackgrounds.Add(sceneBackground);
                    backgroundCallbacks[scene.Id].Invoke(sceneBackground);
                }
                else
                {
                    scene.Episode.SceneBackgrounds.Insert(0, sceneBackground);
                }
                
                // Removing the entry lets a later request for a background not yet in the list
                // start a fresh load.
                backgroundCallbacks.Remove(scene.Id);
            });
        }

        #endregion

        #region bundle

        private void LoadBundleAndGetSingleAssetFromIt<T>(string url, string identifier, Action<T> callback) where T : UnityEngine.Object
        {
            Job.make(LoadAssetBundle(url, delegate(AssetBundle bundle)
                    {
                       // A failed bundle load reports default(T), which is null for these Unity
                       // object types, so every caller receives null rather than no call.
                       if (bundle != null)
                       {
                           Job.make(LoadFromBundle<T>(bundle, identifier, callback));
                       }
                       else
                       {
                           callback.Invoke(default(T));
                       }
                    }));
        }

        private IEnumerator LoadFromBundle<T>(AssetBundle bundle, string identifier, Action<T> callback) where T : UnityEngine.Object
        {
            AssetBundleRequest loadRequest = bundle.LoadAsync(identifier, typeof(T));
            yield return loadRequest;
            
            T loadedAsset = loadRequest.asset as T;
            // Unload(false) frees the bundle itself but keeps the asset just loaded. It must come
            // after reading loadRequest.asset.
            bundle.Unload(false);
            callback.Invoke(loadedAsset);
        }

        #endregion

        #region audio

        protected IEnumerator LoadAudioClipRoutine(string url)
        {
            using (WWW www = new WWW(url))
            {
                yield return www;

                if(www.error == null)
                {
                    // Arguments are threeD = false and stream = true, so the clip is 2D and
                    // streaming.
                    yield return www.GetAudioClip(false, true);
                } 
                else 
                {
                    AlsanorDebug.LogWarning(www.error, url);
                    // On error the routine yields an empty AudioClip instead of null, so callers
                    // always receive a clip object.
                    yield return new AudioClip();
                }
            }
        }

        #endregion

        protected IEnumerator LoadAsyncFromResources<T>(string identifier) where T : UnityEngine.Object
        {

            ResourceRequest loadRequest = Resources.LoadAsync<T>(identifier);
            yield return loadRequest;

            // Yielding the request waits for it. This last yield hands over the asset cast to T,
            // null if it is missing or of another type.
            yield return loadRequest.asset as T;
        }
        #endregion
   }
}
