/*
 * Tracks episode downloads and cutscene paths. UpdateEpisode fetches the episode manifest through
 * a DownloadService, queues each file available for the client version in pendingFiles, requests
 * them all and reports the remaining count; once the queue empties, or as soon as one file or the
 * manifest fails, each callback waiting on the episode gets the episode id on success or null on
 * failure, and the waiting list is cleared. Calls made while callbacks wait only join the wait.
 */
using System;
using System.Collections.Generic;
using IO = System.IO;
using System.Linq;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Util.Versioning;
using UnityEngine;

namespace Alsanor.HiddenGame.Service.CDNService {
    public class AAContentManager {

        private const int TIMEOUT_DOWNLOAD_FILE = 15;

        protected string sbsEnvironmentId;
        protected string assetFormat;

        /// <summary>
        /// Maps an episode id to the file names still awaited; names are removed as files arrive,
        /// the whole list is cleared when a run aborts, and keys stay once added.
        /// </summary>
        protected Dictionary<string, List<string>> pendingFiles = new Dictionary<string, List<string>>();
        protected Dictionary<string, List<Action<string>>> pendingCallbacks = new Dictionary<string, List<Action<string>>>();

        /// <summary>
        /// Receives the number of files still pending across all episodes, not a percentage.
        /// </summary>
        public event Action<int> ProgressUpdated;

        [Inject]
        public GameSettings GameSettings {
            get;
            set;
        }

        public AAContentManager(string sbsEnvironmentId, string assetFormat) {
            this.assetFormat = assetFormat;
            this.sbsEnvironmentId = sbsEnvironmentId;
        }

        /// <summary>
        /// Wi-Fi always allows downloads; otherwise any connection does if AllowMobileDownloads is
        /// on, so GameSettings is read only when off Wi-Fi.
        /// </summary>
        public bool CanDownload {
            get {
                return HasWifi || (HasConnection && GameSettings.AllowMobileDownloads);
            }
        }

        //downloads are always allowed when user is on WIFI
        public bool HasWifi {
            get {
                return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        public static bool HasConnection {
            get {
                return Application.internetReachability != NetworkReachability.NotReachable;
            }
        }

        /// <summary>
        /// Indexes directly, so an episode that never queued files throws KeyNotFoundException.
        /// </summary>
        public List<string> GetListOfPendingFiles(string episodeId) {
            return pendingFiles[episodeId];
        }

        public bool IsEpisodeDownloading(string episodeId) {
            return pendingFiles.ContainsKey(episodeId) &&
                pendingFiles[episodeId].Count > 0;
        }

        public bool IsCutsceneAvailable(string episodeId, string cutsceneId)
        {
            // On Android the streaming assets path lies inside the app package, where File.Exists
            // cannot look, so bundled cutscenes are assumed present.
            if (GameConstants.IsBundledEpisode(episodeId) && Application.platform == RuntimePlatform.Android)
                return true;

            string path = GetCutscenePath(episodeId, cutsceneId);
            path = path.Replace("file://", string.Empty);

            return IO.File.Exists(path);
        }

        public string GetCutscenePath(string episodeId, string cutsceneId)
        {
            var cutsceneFile = DataConstants.GetCutsceneFile(episodeId, cutsceneId);

            bool isBundled = GameConstants.IsBundledEpisode(episodeId);

            if (!isBundled)
                cutsceneFile = DownloadService.DefaultLocalRoot + "/" + cutsceneFile;
            else
                cutsceneFile = Application.streamingAssetsPath + "/" + cutsceneFile;
            return cutsceneFile;
        }

        public void UpdateEpisode(string episodeId, int timeoutFetchManifest, Action<string> callback = null) {
            // A null episode id returns without calling the callback.
            if (episodeId == null) {
                return;
            }
            AlsanorDebug.Log("UpdateEpisode", episodeId);

            AddCallback(episodeId, callback);
            // A count above one means callbacks were already waiting, so this caller only joins
            // that run; null callbacks are not stored, so calls without one each start their own
            // run.
            if (pendingCallbacks[episodeId].Count > 1) {
                AlsanorDebug.Log("only waiting for callback for " + episodeId);
                return;
            }

            var dls = new DownloadService(sbsEnvironmentId, assetFormat, episodeId);

            // Without download permission the service is told to use its local manifest.
            dls.UseLocalManifest = !CanDownload;

            var requestsCompleted = false;

            // The success parameter is reused as the run's flag and is captured by every file
            // callback below.
            dls.FetchManifest(timeoutFetchManifest).OnFulfilled += success => {
                if (dls.Manifest != null) {
                    //for every available file of the episode: add to pending list and download
                    var clientVersion = Alsanor.HiddenGame.Util.Versioning.Version.Load();
                    var versionNumber = clientVersion.VersionAsNumber;

                    var filesList = dls.Manifest.GetAvailableFiles(versionNumber);
                    // All files are queued before any request is sent, so the pending count covers
                    // the whole run from the start.
                    foreach (var filename in filesList) {
                        AddPendingFile(episodeId, filename);
                    }

                    if (ProgressUpdated != null)
                        ProgressUpdated(pendingFiles.Select(kvp => kvp.Value.Count).Sum());

                    success = true;
                    var unsucessfulFiles = 0;
                    foreach (var filename in filesList) {
                        var fn = filename;
                        dls.GetFileAsync(filename, TIMEOUT_DOWNLOAD_FILE, s => {
                            // Responses arriving after this run was aborted are ignored.
                            if (!success) {
                                return;
                            }
                            // A null result marks a failed file: the run is flagged failed, the
                            // queue cleared and the waiting callbacks get null; later responses
                            // then return early.
                            if (s == null) {
                                AlsanorDebug.LogWarningFormatted("Couldn't download file {0}", fn);
                                success = false;
                                unsucessfulFiles++;
                                //stop downloading because one file was not received
                                AlsanorDebug.Log("abort download", episodeId);
                                pendingFiles[episodeId].Clear();
                                CallPendingCallbacks(episodeId, success ? episodeId : null);
                                return;
                            }

                            // The count is taken before fn is removed, so with 3 files left the
                            // report is 3 and the queue then drops to 2.
                            var progress = pendingFiles.Select(kvp => kvp.Value.Count).Sum();
                            if (ProgressUpdated != null)
                                 ProgressUpdated(progress + unsucessfulFiles);

                            pendingFiles[episodeId].Remove(fn);

                            // A completion seen while requests are still being sent is left to the
                            // check after the loop, so callbacks fire only once all files have
                            // been requested.
                            if (requestsCompleted && pendingFiles[episodeId].IsNullOrEmptyList()) {
                                CallPendingCallbacks(episodeId, success ? episodeId : null);
                            }
                        });
                    }
                    requestsCompleted=true;
                    // Covers a manifest with no files, or files that all arrived before the loop
                    // ended; the waiting callbacks then receive the episode id.
                    if (!pendingFiles.ContainsKey(episodeId) || pendingFiles[episodeId].IsNullOrEmptyList()) {
                        CallPendingCallbacks(episodeId, episodeId);
                    }
                } else {
                    AlsanorDebug.LogWarning("stop download, could not get manifest");
                    CallPendingCallbacks(episodeId, null);
                }
            };
        }

        void AddCallback(string episodeId, Action<string> callback) {
            if (!pendingCallbacks.ContainsKey(episodeId)) {
                pendingCallbacks.Add(episodeId, new List<Action<string>>());
            }
            if (callback != null)
                pendingCallbacks[episodeId].Add(callback);
        }

        void AddPendingFile(string episodeId, string filename) {
            if (!pendingFiles.ContainsKey(episodeId)) {
                pendingFiles.Add(episodeId, new List<string>());
            }
            pendingFiles[episodeId].AddIfNotAlreadyPresent(filename);
        }

        void CallPendingCallbacks(string episodeId, string callbackValue) {
            if (!pendingCallbacks.ContainsKey(episodeId)) {
                return;
            }
            // Count is re-read on each pass, so a callback added during the calls is also called;
            // the clear afterwards lets the next UpdateEpisode start a fresh run.
            for (int i = 0; i < pendingCallbacks[episodeId].Count; i++) {
                var callback = pendingCallbacks[episodeId][i];
                callback(callbackValue);
            }
            pendingCallbacks[episodeId].Clear();
        }
    }
}
