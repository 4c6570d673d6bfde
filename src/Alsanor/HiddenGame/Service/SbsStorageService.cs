/*
 * Persists the player, global episode progress, settings and each episode's progress as JSON in
 * named buckets of a signed cached key-value store, and stamps every write with format version 2.
 * The constructor first copies data from the unsigned store when that store's player record is
 * unsigned and at version 1 or below, then sets the sync interval. The typed save and load pairs
 * only choose a bucket name and pass it to the generic Load<T>, Save and SaveAsync. Those
 * serialize with JsonMapper and deserialize with Json. Every write resolves through MergeHandler.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Promises;
using UnityEngine;
using Alsanor.Services;
using System.IO;
using System.Linq;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.Services.Core.Data;
using Alsanor.Services.KeyValueStore;
using Alsanor.HiddenGame.Constants;

namespace Alsanor.HiddenGame.Service
{
    public class SbsStorageService : IStorageService
    {
        /// <summary>
        /// Passed with every write, both from the merge and from Save/SaveAsync. The merge compares
        /// unsigned records against version 1 to decide whether to copy them.
        /// </summary>
        private const int STORAGE_FORMAT_VERSION = 2;

        private SbsCachedKeyValueStore _kvs;

        public SbsStorageService()
        {
            _kvs = SBS.SignedCachedKeyValueStore;

            // Runs inside the constructor, so any copied records are already in _kvs before the
            // first Load on this instance.
            MergeFromUnsignedToSignedKeyValueStoreIfNecessary();

            // Set after the merge, so it replaces the int.MaxValue the merge assigns; 60 is the
            // interval in force once construction ends.
            _kvs.SyncInterval = 60;
        }

        /// <summary>
        /// Merges if signed kvs is empty and unsigned kvs storage file version <= 1.
        /// Reads from _kvs and the unsigned one, then writes back the complete set to
        /// _kvs (all about 300ms) and stops syncing until next restart.
        /// </summary>
        private void MergeFromUnsignedToSignedKeyValueStoreIfNecessary()
        {
            var unsignedKvs = SBS.CachedKeyValueStore;

            // A null result skips the whole merge.
            var unsignedPlayerData = unsignedKvs.ReadFromBucket("player", null);

            if (unsignedPlayerData != null && // no signed player available because dataset was unsigned 
                unsignedPlayerData.Signature == null &&
                unsignedPlayerData.FormatVersion <= 1) // version 2 or above was signed
            {
                _kvs.SyncInterval = int.MaxValue;

                // all these do not end in .json so an unsigned kvs was used
                var player = Json.Deserialize<Player>(unsignedPlayerData.Data);

                // Episode ids come from the unsigned player JSON, so only episodes listed there
                // are copied. A repeated id would make ToDictionary throw, and a null read is kept
                // here and then skipped on write.
                var unsignedEpisodes = player.AllEpisodeIds
                    .ToDictionary(eid => eid,
                        eid => unsignedKvs.ReadFromBucket(DataConstants.GetEpisodeProgressName(eid)));
                var unsignedGlobalProgress = unsignedKvs.ReadFromBucket("global_progress");
                var unsignedSettings = unsignedKvs.ReadFromBucket("settings");


                // use of WriteToBucket for episodes prevents double read episode progress (as this is the result of the parallel read above and it only gives a few back)
                WriteToBucketIfNotNull("player", unsignedPlayerData);

                foreach (var ep in unsignedEpisodes)
                {
                    WriteToBucketIfNotNull(DataConstants.GetEpisodeProgressName(ep.Key), ep.Value);
                }

                WriteToBucketIfNotNull("global_progress", unsignedGlobalProgress);
                WriteToBucketIfNotNull("settings", unsignedSettings);
            }
        }

        /// <summary>
        /// Skips null records, so buckets absent from the unsigned store stay absent. Otherwise it
        /// rewrites the stored JSON text unchanged and stamps it with the current format version.
        /// </summary>
        private void WriteToBucketIfNotNull(string bucket, ISbsData sbsData)
        {
            if (sbsData == null)
            {
                return;
            }

            _kvs.WriteJsonToBucket(bucket, sbsData.Data, STORAGE_FORMAT_VERSION, MergeHandler);
        }

        public Promise<bool> SavePlayerAsync(Player player)
        {
            return SaveAsync("player", player);
        }

        public void SavePlayer(Player player)
        {
            Save("player", player);
        }
        
        public Player LoadPlayer()
        {
            return Load<Player>("player");
        }

        public Promise<bool> SaveGlobalProgressAsync(Dictionary<string, GlobalEpisodeProgress> globalProgress)
        {
            return SaveAsync("global_progress", globalProgress);
        }

        public void SaveGlobalProgress(Dictionary<string, GlobalEpisodeProgress> globalProgress)
        {
            Save("global_progress", globalProgress);
        }

        public Dictionary<string, GlobalEpisodeProgress> LoadGlobalProgress()
        {
            return Load<Dictionary<string, GlobalEpisodeProgress>>("global_progress");
        }

        public Promise<bool> SaveSettingsAsync(GameSettings gameSettings)
        {
            return SaveAsync("settings", gameSettings);
        }

        public void SaveSettings(GameSettings gameSettings)
        {
            Save("settings", gameSettings);
        }

        public GameSettings LoadSettings()
        {
            return Load<GameSettings>("settings");
        }

        public Promise<bool> SaveEpisodeProgressAsync(EpisodeProgress episodeProgress)
        {
            return SaveAsync(DataConstants.GetEpisodeProgressName(episodeProgress.Id), episodeProgress);
        }

        public void SaveEpisodeProgress(EpisodeProgress episodeProgress)
        {
            Save(DataConstants.GetEpisodeProgressName(episodeProgress.Id), episodeProgress);
        }

        public EpisodeProgress LoadEpisodeProgress(string episodeId)
        {
            return Load<EpisodeProgress>(DataConstants.GetEpisodeProgressName(episodeId));
        }

        #region Generic Save / Load methods
        /// <summary>
        /// Returns default(T), which is null for reference types, in three cases. These are a read
        /// that throws (reported as a warning), a read that gives null (only logged), and JSON that
        /// fails to deserialize (reported as an error with the raw JSON). Callers cannot tell these
        /// cases apart.
        /// </summary>
        public T Load<T>(string fileName, bool usingTypeInfo = false)
        {
            ISbsData sbsData = null;

            try
            {
                sbsData = _kvs.ReadFromBucket(fileName);
            }
            catch (Exception e)
            {
                AlsanorDebug.LogWarning("SbsStorageService.Load: Could not load " + fileName);

                SBS.ErrorTracking.NotifyError("SbsStorageService.Load: Could not load " + fileName, e.ToString(), Alsanor.Services.ErrorTracking.SbsErrorTracking.LogSeverity.Warning);
                return default(T);
            }

            if (sbsData != null)
            {
                try
                {
                    return Json.Deserialize<T>(sbsData.Data, usingTypeInfo);
                }
                catch (Exception ex)
                {
                    var title = "SbsStorageService.Load: Could not deserialize json for " + fileName;
                    var message = "Json is: " + sbsData.Data + " | Exception is: " + ex;
                    AlsanorDebug.LogWarning(title, message);
                    SBS.ErrorTracking.NotifyError(title, message, Alsanor.Services.ErrorTracking.SbsErrorTracking.LogSeverity.Error);
                }
            }
            else
            {
                AlsanorDebug.Log($"SbsStorageService.Load: Could not load {fileName}, ReadFromBucket returned null. File was probaly not existing.");
            }

            return default(T);
        }

        /// <summary>
        /// Unlike Load&lt;T&gt;, no parse step runs here: the raw JSON goes to SbsDictionary, and a
        /// failed or null read returns null.
        /// </summary>
        public SbsDictionary Load(string fileName)
        {
            ISbsData sbsData = null;

            try
            {
                sbsData = _kvs.ReadFromBucket(fileName);
            }
            catch (Exception e)
            {
                AlsanorDebug.LogWarning("SbsStorageService.Load: Could not load " + fileName);
                SBS.ErrorTracking.NotifyError("SbsStorageService.Load: Could not load " + fileName, e.ToString(), Alsanor.Services.ErrorTracking.SbsErrorTracking.LogSeverity.Warning);
            }

            return sbsData != null ? new SbsDictionary(sbsData.Data) : null;
        }

        /// <summary>
        /// Adds an error-tracking breadcrumb, then hands the store a function that serializes
        /// instead of a JSON string, so serialization happens whenever the store calls it. For a
        /// reference-type T the captured copy is the same object, so changes made to it before then
        /// are what get saved.
        /// </summary>
        public Promise<bool> SaveAsync<T>(string fileName, T data, bool usingTypeInfo = false)
        {
            SBS.ErrorTracking.AddBreadcrumb($"SaveAsync: {fileName}");
            
            // when thread runs immediatly, value is "stuck" in here
            var localData = data;
            var localUsingTypeInfo = usingTypeInfo;
            return _kvs.WriteJsonToBucketAsync(fileName, () => JsonMapper.ToJson(localData, localUsingTypeInfo), STORAGE_FORMAT_VERSION, MergeHandler);
        }


        /// <summary>
        /// Serializes on the calling thread before writing and returns the store's result. Unlike
        /// Load, exceptions from serialization or the write are not caught here.
        /// </summary>
        public bool Save<T>(string fileName, T data, bool usingTypeInfo = false)
        {
            var jsonString = JsonMapper.ToJson(data, usingTypeInfo);

            return _kvs.WriteJsonToBucket(fileName, jsonString, STORAGE_FORMAT_VERSION, MergeHandler);
        }
 
        /// <summary>
        /// Keeps the first argument and drops the second on every write this class makes.
        /// </summary>
        private ISbsData MergeHandler(ISbsData mine, ISbsData theirs)
        {
            return mine;
        }
        #endregion
    }
}
