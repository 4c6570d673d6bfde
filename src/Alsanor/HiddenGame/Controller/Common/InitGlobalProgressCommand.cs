/*
 * Loads the player's global progress per episode. If none is saved, it builds it once from each
 * episode's stored progress, merging only legacy progress that has no format version. After
 * loading, every entry gets its dictionary key as its Id. Entries without a positive badge total
 * ask the loader service to fill in the episode values.
 */
namespace Alsanor.HiddenGame.Controller.Common
{
    using System.Collections.Generic;
    using strange.extensions.command.impl;
	using Alsanor.Services.Core.Data;
    using Alsanor.HiddenGame.Model.Player.Progress;
    using Alsanor.HiddenGame.Service;

    public class InitGlobalProgressCommand : Command
	{
		[Inject]
		public Service.IStorageService StorageService { get; set; }

        [Inject]
        public ILoaderService LoaderService { get; set; }

        [Inject]
        public SaveEpisodeProgressSignal SaveEpisodeProgressSignal { get; set; }

		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		public override void Execute()
		{
			Player.GlobalProgress = StorageService.LoadGlobalProgress() ?? CreateGlobalProgress();

			foreach( var globalProgress in Player.GlobalProgress)
			{
				CheckFixBadgeAmountForEpisode(globalProgress.Key, globalProgress.Value);
				// Id is overwritten with the key, so entry and key agree after this loop.
				globalProgress.Value.Id = globalProgress.Key;
			}
		}

		private Dictionary<string, GlobalEpisodeProgress> CreateGlobalProgress()
		{
			var globalProgress = new Dictionary<string, GlobalEpisodeProgress>();

			// An episode without stored progress still gets an empty entry; a repeated id replaces
			// its earlier entry.
			foreach(var episodeId in Player.AllEpisodeIds)
			{
				globalProgress[episodeId] = CreateGlobalEpisodeProgress(episodeId);
			}

			return globalProgress;
		}

		private GlobalEpisodeProgress CreateGlobalEpisodeProgress(string episodeId)
		{
			var globalEpisodeProgress = new GlobalEpisodeProgress();

            var episodeProgress = StorageService.Load(Constants.DataConstants.GetEpisodeProgressName(episodeId));
                
            MergeEpisodeProgressToGlobalProgressIfNecessary(episodeProgress, globalEpisodeProgress);

			return globalEpisodeProgress;
		}

		private void CheckFixBadgeAmountForEpisode(string episodeId, GlobalEpisodeProgress globalEpisodeProgress)
		{
			// A positive TotalBadges means the episode values are already filled in, so no episode
			// load is requested.
			if( globalEpisodeProgress.TotalBadges > 0)
				return;

			LoaderService.LoadEpisode(episodeId, (episode)=>{
				GlobalEpisodeProgress.UpdateEpisodeValuesForGlobalProgress(episode, globalEpisodeProgress);
			}, false);
		}

        private void MergeEpisodeProgressToGlobalProgressIfNecessary(SbsDictionary episodeProgress, GlobalEpisodeProgress globalEpisodeProgress)
		{
            if(episodeProgress == null)
                return;
            
            // A missing FormatVersion key counts as None; any other version is not merged, which
            // leaves the new entry at its defaults.
            int globalEpisodeProgressVersion = episodeProgress.HasKey("FormatVersion") ? episodeProgress.GetInt("FormatVersion") : Model.Player.Progress.Progress.FormatVersions.None;
            
            if (globalEpisodeProgressVersion == Model.Player.Progress.Progress.FormatVersions.None)
			{
                AlsanorDebug.LogWarning("Merging from formatversion 0/None to 1");
                globalEpisodeProgress.BadgesEarned = GetIfExisting(episodeProgress, "BadgesEarned", episodeProgress.GetInt);
                globalEpisodeProgress.BadgesSpent = GetIfExisting(episodeProgress, "BadgesSpent", episodeProgress.GetInt);
                // DateFinished is stored as a string and parsed with DateTime.Parse; a missing key
                // gives default(DateTime).
                globalEpisodeProgress.DateFinished = GetIfExisting<System.DateTime>(episodeProgress, "DateFinished", (key) => {
                        return System.DateTime.Parse(episodeProgress.GetString(key));
                    });
                // Each scene entry whose Discovered flag is true adds one playable scene.
                foreach(SbsDictionary dictionary in episodeProgress.GetCollection("SceneProgress"))
                {
                    if(dictionary.GetBoolean("Discovered"))
                        globalEpisodeProgress.PlayableScenes += 1;
                }
			}


		}
        
        /// <summary>
        /// Runs the conversion only when the key exists and otherwise returns default(T), so a
        /// missing badge count reads as 0.
        /// </summary>
        private T GetIfExisting<T>(SbsDictionary jsonDict, string key, System.Func<string, T> conversion)
        {
            if(jsonDict.HasKey(key))
                return conversion(key);
            else
                return default(T);
        }
    }
}
