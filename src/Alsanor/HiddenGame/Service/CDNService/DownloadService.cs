/*
 * Resolves asset paths to remote URLs through a Manifest, downloads them with a WWWLoader and
 * keeps them on disk under LocalRoot. A JSON map saved beside the cached manifest records the
 * remote URL each cached file name was last fetched from. A file is downloaded again only when the
 * manifest now gives a different URL or the local copy is missing. Requests wait in a first-in,
 * first-out queue that Next drains with at most four downloads running at once. A manifest must be
 * held before GetFileAsync is called, either loaded by the constructor in local mode or set by
 * FetchManifest.
 */
using Promises;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Alsanor.Services.Core.Data;
using UnityEngine;
using Version = Alsanor.HiddenGame.Util.Versioning.Version;

namespace Alsanor.HiddenGame.Service.CDNService
{
    /// <summary>
    /// Service the downloads servers hosted by Sbs. Downloads files, caches them and fetches them locally again.
    /// </summary>
    public class DownloadService
    {
        /// <summary>
        /// The host server for a sbs environment.
        /// </summary>
        public const string HOST_SERVER_MANIFEST = "https://cdn-manifest.example/assets/{0}";

        /// <summary>
        /// The asset server
        /// </summary>
        public const string HOST_SERVER_ASSETS = "http://cdn.example/99/assets";

        /// <summary>
        /// Folder name appended to Application.persistentDataPath to form DefaultLocalRoot.
        /// </summary>
        public const string CACHE_FOLDER_NAME = "assets";

        /// <summary>
        /// Name extension for sbs manifest files.
        /// </summary>
        public const string MANIFEST_FILE_NAME = "manifest.json";

        /// <summary>
        /// Name of the JSON map from cached file name to remote URL, stored in the same episode and
        /// format folder as the cached manifest.
        /// </summary>
        public const string LOCAL_TO_REMOTE_PATH_FILE_NAME = "localToRemote.json";

        /// <summary>
        /// The format needed for building the path to the manifest file
        /// </summary>
        public const string MANIFEST_FILE_PATH_FORMAT = "{0}/Episodes/{1}/{2}/{3}";

        /// <summary>
        /// Upper bound on activeDownloads; Next stops taking requests from the queue once this many
        /// are running.
        /// </summary>
        private const int MAX_CONCURRENT_DOWNLOADS = 4;

        /// <summary>
        /// Number of requests started by Next whose completion delegate has not yet run.
        /// </summary>
        private int activeDownloads = 0;
        private Manifest             _manifest;
        private WWWLoader            loader;
        private string               sbsEnvironmentId;
        private string               assetFormat;
        private Version              version;
        /// <summary>
        /// Keyed by file name only, without folders, so two relative paths ending in the same file
        /// name share one entry.
        /// </summary>
        private Dictionary<string, string> _localToRemotePathDictionary;

        private List<PendingDownload> queue = new List<PendingDownload>();

        public DownloadService(string sbsEnvironmentId, string assetFormat, string episodeId, bool useLocalManifest = false)
        {
            this.sbsEnvironmentId = sbsEnvironmentId;
            this.assetFormat      = assetFormat;
            this.loader           = new WWWLoader(false);
            this.UseLocalManifest = useLocalManifest;
            // The installed version's VersionAsNumber picks which manifest entry GetFileAsync
            // uses.
            this.version          = Version.Load();
            this.EpisodeId        = episodeId;

            // EpisodeId is assigned just above, and LocalRoot comes from its field initializer, so
            // the map path already points at this episode's folder.
            _localToRemotePathDictionary = LoadLocalToRemotePathDictionary();
            if (useLocalManifest)
            {
                _manifest = GetLocalManifest();
            }
        }

        public string EpisodeId { get; set; }

        public Manifest Manifest
        {
            get { return _manifest; }
        }

        public bool UseLocalManifest { get; set; }

        private string localManifestPath
        {
            get
            {
                // Example: LocalRoot "R", episode "e1" and format "f" give
                // "R/Episodes/e1/f/manifest.json".
                return string.Format(MANIFEST_FILE_PATH_FORMAT, LocalRoot, EpisodeId, assetFormat, MANIFEST_FILE_NAME);
            }
        }

        private string localToRemotePathDictionaryPath
        {
            get
            {
                return string.Format(MANIFEST_FILE_PATH_FORMAT, LocalRoot, EpisodeId, assetFormat, LOCAL_TO_REMOTE_PATH_FILE_NAME);
            }
        }

        public static string DefaultLocalRoot
        {
            get
            {
                return Application.persistentDataPath + "/" + CACHE_FOLDER_NAME;
            }
        }

        /// <summary>
        /// Changing LocalRoot later redirects where the manifest, map and files are read and
        /// written, but the map already loaded by the constructor is not reloaded.
        /// </summary>
        private string _localRoot = DefaultLocalRoot;
        public string LocalRoot
        {
            get { return _localRoot; }
            set { _localRoot = value; }
        }

        public static string GetManifestPath(string episodeId, string sbsEnvironmentId, string assetFormat)
        {
            // When the HIDDENGAME_CDN_HOST environment variable is set it replaces the built-in
            // host format; either way its {0} is filled with the environment id, and the result
            // becomes the first part of the manifest path.
            var baseHost = string.Format(Environment.GetEnvironmentVariable("HIDDENGAME_CDN_HOST") ?? HOST_SERVER_MANIFEST, sbsEnvironmentId);
            return string.Format(MANIFEST_FILE_PATH_FORMAT, baseHost, episodeId, assetFormat, MANIFEST_FILE_NAME);
        }

        /// <summary>
        /// The routine yields true on each of its paths, including when the remote fetch fails, so
        /// whether a manifest was obtained shows only in Manifest.
        /// </summary>
        public Promise<bool> FetchManifest(int timeoutInSeconds)
        {
            return Promise.WithCoroutine<bool>(() =>
                FetchManifestRoutine(timeoutInSeconds)
                );
        }

        private IEnumerator FetchManifestRoutine(int timeoutInSeconds)
        {
            AlsanorDebug.Log("fetching manifest...", EpisodeId);
            if (!UseLocalManifest)
            {
				string manifestPath = GetManifestPath(EpisodeId, sbsEnvironmentId, assetFormat);
				var www = new WWW(manifestPath);
		        // Polls once per frame until the request is done or timeoutInSeconds of Time.time
		        // has passed; a request still running at timeout counts as a failure below.
		        float startTime = Time.time;
		        while (!www.isDone && Time.time - startTime < timeoutInSeconds)
		            yield return null;

				// On success the response text is parsed into the manifest and also written
				// unchanged to the local manifest path, so a later failed fetch or local-only run
				// can fall back to it.
				if (www.isDone && www.error == null)
		        {
					AlsanorDebug.Log("Manifest fetched.", EpisodeId);
					string json = www.text;
					_manifest = Json.Deserialize<Manifest>(json);

					// write manifest to cache
					WriteFileToCache(localManifestPath, Encoding.UTF8.GetBytes(json));
				}
		        else
		        {
					AlsanorDebug.Log("Couldn't get " + manifestPath);
					// Falls back to the last cached manifest; _manifest stays null if none was
					// cached.
					_manifest = GetLocalManifest();
		        }

                try
                {
                    // The WWW is handed to the disposer service whether or not it finished; an
                    // exception from that call is logged and the routine still completes.
                    WWWDisposerService.Instance.Dispose(www);
                }
                catch (Exception ex)
                {
                    AlsanorDebug.LogError(ex);
                }
            }
            else if (_manifest == null)
            {
                // Local mode keeps a manifest already loaded by the constructor and reads the
                // cache only when none is held.
                _manifest = GetLocalManifest();
            }
            yield return true;
        }

        /// <summary>
        /// Returns null, with a warning, when no manifest is cached for the current LocalRoot,
        /// EpisodeId and format.
        /// </summary>
        public Manifest GetLocalManifest()
        {
            if (File.Exists(localManifestPath))
            {
                // load local manifest
                string json = File.ReadAllText(localManifestPath);
                AlsanorDebug.Log("Loaded local manifest " + localManifestPath);
                return Json.Deserialize<Manifest>(json);
            }
            else
            {
                AlsanorDebug.LogWarning("didn't find " + localManifestPath);
                return null;
            }
        }

        /// <summary>
        /// Gets a file from the cache or downloads it if not present locally.
        /// </summary>
        /// <param name="relativePath">Relative path.</param>
        /// <returns>To local path.</returns>
        /// <param name="timeoutInSeconds">Timeout in seconds.</param>
        /// <param name="callback">Callback.</param>
        public void GetFileAsync(string relativePath, int timeoutInSeconds, Action<string> callback)
        {
            // The URL comes from the manifest entry with the highest minimum app version not above
            // the installed one, ties going to the higher file version; it is null when the path
            // is absent or no entry fits.
            var remotePath = this.Manifest.GetRemoteUrl(relativePath, version.VersionAsNumber);
            queue.Add(new PendingDownload(relativePath, remotePath, timeoutInSeconds, callback));
            // Next starts this request at once if fewer than four are running; otherwise it waits
            // behind earlier requests.
            Next();
        }

        /// <summary>
        /// The cached copy counts as current only if the map holds the same remote URL for this
        /// file name, compared ignoring case, and the file exists on disk; then the callback gets
        /// the local path at once, otherwise after the download is written.
        /// </summary>
        private void GetFromCacheOrDownloadFile(string relativePath, string remotePath, Action<string> callback, int timeoutInSeconds, int numRetries)
        {

            string localPath                = GetLocalPath(relativePath);
            string fileName                 = Path.GetFileName(relativePath);
            bool fileExists                 = _localToRemotePathDictionary.ContainsKey(fileName);
            // Example: the map holds "a.png" with URL1 and the manifest now gives URL2, so
            // downloadNeeded is true even though the old file is still on disk.
            bool downloadNeeded             = !fileExists || !_localToRemotePathDictionary[fileName].EqualsIgnoreCase(remotePath);

            if (downloadNeeded || !File.Exists(localPath))
            {
                loader.LoadBytesAsync(remotePath, timeoutInSeconds, delegate(byte[] bytes)
                {
                    // Any non-empty response is written to the cache; an empty byte array is
                    // handled as a failure.
                    if (bytes.Length > 0)
                    {
                        // write file to local file system
                        WriteVersionedFileToCacheAsync(localPath, remotePath, bytes, callback);
                    }
                    else
                    {
                        // An empty response drops every queued request; their callbacks and
                        // this request's callback all get null.
                        var dropped = queue.ToArray();
                        queue.Clear();
                        foreach (var pending in dropped)
                        {
                            pending.callback(null);
                        }
                        callback(null);
                    }
                });
            }
            else
            {
                // On a cache hit the callback runs synchronously, so Next's completion delegate
                // re-enters Next from inside its own loop.
                callback(localPath);
            }
        }

        /// <summary>
        /// Takes requests from the front of the queue while fewer than MAX_CONCURRENT_DOWNLOADS are
        /// active.
        /// </summary>
        private void Next()
        {
            while (queue.Count > 0 && activeDownloads < MAX_CONCURRENT_DOWNLOADS)
            {
                // The slot is counted before the request starts, so a synchronous cache hit that
                // re-enters Next sees the right count.
                ++activeDownloads;

                var nextPendingDownload =
                    queue[0];
                queue.RemoveAt(0);

                GetFromCacheOrDownloadFile(nextPendingDownload.relativePath,
                    nextPendingDownload.remotePath,delegate(string localPath) {
                        // The slot is freed and refilled before the caller's callback runs, so
                        // queued requests keep moving even if that callback throws.
                        --activeDownloads;
                        Next();
                        nextPendingDownload.callback(localPath);
                    },
                    nextPendingDownload.timeoutInSeconds,
                    0);
            }
        }

        /// <summary>
        /// Creates the parent folder when it is missing and overwrites any file already at path.
        /// </summary>
        private void WriteFileToCache(string path, byte[] bytes)
        {
            // create directory
            string localFolder = Path.GetDirectoryName(path);
            if (!Directory.Exists(localFolder))
                Directory.CreateDirectory(localFolder);

            // write file to local file system
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>
        /// The map entry and the callback are set in the main-thread continuation that follows the
        /// write, so the map is not updated before the bytes are written.
        /// </summary>
        private void WriteVersionedFileToCacheAsync(string path, string remotePath, byte[] bytes, Action<string> callback)
        {
            Promise.WithAction<object>(delegate
                {
                    WriteFileToCache(path, bytes);
                    return new object();
                })
                .QueueOnMainThread(delegate
                {
                    UpdateLocalToRemotePathDictionary(path, remotePath);

                    if (callback != null)
                    { callback(path); }
                });
        }

        /// <summary>
        /// Rewrites the whole map file after each entry; if the write throws, the in-memory entry
        /// set just before is kept and the error is only logged.
        /// </summary>
        void UpdateLocalToRemotePathDictionary(string localPath, string remotePath)
        {
            try
            {
                _localToRemotePathDictionary[Path.GetFileName(localPath)] = remotePath;
                File.WriteAllText(localToRemotePathDictionaryPath, Json.Serialize(_localToRemotePathDictionary));
            }
            catch(Exception ex)
            {
                AlsanorDebug.LogError(ex.Message);
            }
        }

        /// <summary>
        /// With no map file the map starts empty, so every requested file is downloaded once.
        /// </summary>
        Dictionary<string, string> LoadLocalToRemotePathDictionary()
        {
            if (File.Exists(localToRemotePathDictionaryPath))
            {
                return Json.Deserialize<Dictionary<string, string>>(File.ReadAllText(localToRemotePathDictionaryPath));
            }
            else
            {
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Joins the fixed asset host with the relative path; the manifest is not consulted.
        /// </summary>
        public static string GetRemotePath(string relativePath)
        {
            return string.Format("{0}/{1}", HOST_SERVER_ASSETS, relativePath);
        }

        /// <summary>
        /// Joins LocalRoot and relativePath with "/", keeping any subfolders in relativePath.
        /// </summary>
        public string GetLocalPath(string relativePath)
        {
            return LocalRoot + "/" + relativePath;
        }

        //================================================================================
        // Internals
        //================================================================================

        public struct PendingDownload
        {
            public string                 relativePath;
            public string                 remotePath;
            public int                    timeoutInSeconds;
            /// <summary>
            /// Receives the local path, or null when a download returned no bytes.
            /// </summary>
            public Action<string>         callback;

            public PendingDownload(string relativePath, string remotePath, int timeoutInSeconds, Action<string> callback)
            {
                this.relativePath     = relativePath;
                this.remotePath       = remotePath;
                this.timeoutInSeconds = timeoutInSeconds;
                this.callback         = callback;
            }
        }
    }
}
