/*
 * Loads from Resources: an asset bundle is stored as a TextAsset's bytes and rebuilt in memory,
 * and text comes from a TextAsset. A missing asset logs a warning and calls back with null.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Alsanor.HiddenGame.Service
{
    public class ResourcesLoader : BaseLoader
    {
        public override IEnumerator LoadAssetBundle(string url, Action<AssetBundle> callback)
        {
            ResourceRequest resourceRequest = Resources.LoadAsync<TextAsset>(url);
            yield return resourceRequest;

            TextAsset packageData = resourceRequest.asset as TextAsset;
            if (packageData == null)
            {
                AlsanorDebug.LogWarning("Could not load AssetBundle as TextAsset from Resources path: " + url);
                callback(null);
                yield break;
            }

            // The TextAsset's raw bytes are the bundle file, and AssetBundle.CreateFromMemory
            // rebuilds it asynchronously.
            AssetBundleCreateRequest request = AssetBundle.CreateFromMemory(packageData.bytes);
            yield return request;
    
            AssetBundle bundle = request.assetBundle;
        
            callback(bundle);
        }

        /// <summary>
        /// Synchronous version: it returns null instead of calling back when the asset is missing.
        /// </summary>
        public string LoadText(string path)
        {
            TextAsset asset = Resources.Load<TextAsset>(path);
            return asset != null ? asset.text : null;
        }

        public override void LoadTextAsync(string path, Action<string> callback)
        {

            // path is relative to a Resources folder and has no file extension, as Resources
            // loading expects.
            Promises.Promise<TextAsset> promise = Promises.Promise.WithCoroutine<TextAsset>(() => LoadAsyncFromResources<TextAsset>(path));

            promise.OnFulfilled += (TextAsset textAsset) =>
            {
                if (textAsset != null)
                {
                    callback(textAsset.text);
                }
                else
                {
                    AlsanorDebug.LogWarning("Could not load TextAsset: " + path);
                    callback(null);
                }

            };
        }
    }
}
