/*
 * Key-value store that writes every change to a local file cache under
 * applicationDataPath/KeyValueStore and passes it to the remote SbsKeyValueStore at most once per
 * sync interval unless sync is forced. Reads come only from the cache. When the remote store needs
 * a merge, the caller's handler runs and its result is also saved to the cache. The async methods
 * run the blocking versions inside a Promise.
 */
using System;
using System.IO;
using UnityEngine;
using Promises;
using Alsanor.Services.Core.Storage;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.KeyValueStore
{
    public class SbsCachedKeyValueStore : ISbsKeyValueStore
    {
        private const string PERSISTENT_DATA_PATH = "KeyValueStore";
        /// <summary>
        /// Minimum number of seconds between remote syncs.
        /// </summary>
        private int syncInterval = 60;
        private DateTime lastSyncTime;
        private SbsKeyValueStore _kvs;
        private ISbsStorage _cache;

        public SbsCachedKeyValueStore (SbsKeyValueStore kvs, string applicationDataPath)             
        {
            _kvs = kvs;
            // The clock starts at construction, so writes made within the first interval stay
            // local unless sync is forced.
            lastSyncTime = System.DateTime.Now;

            string persistentDataPath = Path.Combine (applicationDataPath, PERSISTENT_DATA_PATH);
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory (persistentDataPath);

            _cache = CreateStorage (persistentDataPath);
        }

        /// <summary>
        /// Virtual, so a subclass can supply a different storage.
        /// </summary>
        protected virtual ISbsStorage CreateStorage(string path)
        {
            return new SbsFileStorage (path);
        }

        public int SyncInterval
        {
            set { syncInterval = value; }
        }


        public ISbsData ReadFromBucket (string bucket, string sbsUserId = null)
        {
            // sbsUserId is not used; data comes only from the local cache.
            return _cache.Load(bucket);
        }

        public Promise<ISbsData> ReadFromBucketAsync (string bucket, string sbsUserId = null)
        {
            return Promise.WithAction(() => ReadFromBucket(bucket,sbsUserId));
        }

        public bool WriteJsonToBucket (string bucket, string json, int formatVersion, SbsMergeHandler mergeHandler)
        {
            return WriteJsonToBucket(bucket, json, formatVersion, mergeHandler, false);
        }

        public bool WriteJsonToBucket (string bucket, string json, int formatVersion, SbsMergeHandler mergeHandler, bool forceSync)
        {
            return WriteSbsDataToBucket(bucket, new SbsRichData(json, formatVersion), mergeHandler, forceSync);
        }

        public bool WriteToBucket (string bucket, string data, int formatVersion, SbsMergeHandler mergeHandler)
        {
            return WriteToBucket(bucket, data, formatVersion, mergeHandler, false);
        }

        public bool WriteToBucket (string bucket, string data, int formatVersion, SbsMergeHandler mergeHandler, bool forceSync)
        {
            // The plain string is converted by SbsDataHelper before being wrapped, whereas
            // WriteJsonToBucket wraps its json as is.
            var literalData = SbsDataHelper.ConvertStringToLiteral(data);
            return WriteSbsDataToBucket(bucket, new SbsRichData(literalData, formatVersion), mergeHandler, forceSync);
        }

        private bool WriteSbsDataToBucket (string bucket, SbsRichData data, SbsMergeHandler mergeHandler, bool forceSync = false)
        {
            // The cache is written before syncing, so the local copy holds the new data even when
            // the remote write is skipped.
            _cache.Save (bucket,data);
            return Sync (bucket, data , mergeHandler, forceSync);
        }

        public Promise<bool> WriteJsonToBucketAsync (string bucket, string json, int formatVersion, SbsMergeHandler mergeHandler)
        {
            return Promise.WithAction(() => WriteJsonToBucket(bucket, json, formatVersion, mergeHandler));
        }
       
        public Promise<bool> WriteToBucketAsync (string bucket, string data, int formatVersion, SbsMergeHandler mergeHandler)
        {
            return Promise.WithAction(() => WriteToBucket(bucket, data, formatVersion, mergeHandler));
        }

        public Promise<bool> WriteJsonToBucketAsync (string bucket, Func<string> convertToJson, int formatVersion, SbsMergeHandler mergeHandler)
        {
            // convertToJson runs inside the promise's action rather than at the call site.
            return Promise.WithAction(() => WriteJsonToBucket(bucket, convertToJson(), formatVersion, mergeHandler));
        }

        private bool Sync (string bucket, SbsRichData data, SbsMergeHandler mergeHandler, bool forceSync)
        {
            // For example, with the default interval of 60, a write 45 seconds after the last sync
            // stays local and returns true, while one at 60 seconds or more goes to the remote
            // store.
            var timeSinceLastSync = DateTime.Now.Subtract (lastSyncTime).TotalSeconds;
            
            if (forceSync || timeSinceLastSync >= syncInterval) {
                // The timestamp is updated before the remote call, so the next interval counts
                // from this attempt.
                lastSyncTime = DateTime.Now;
                return _kvs.WriteJsonToBucket (bucket, data.Data, data.FormatVersion,
                    (mine, theirs) =>
                    {
                        var mergeResult = mergeHandler(mine,theirs) as SbsRichData;
                        _cache.Save (bucket, mergeResult);
                        return mergeResult;
                    });
            }
            // A skipped sync reports true.
            return true;
        }
    }
}
