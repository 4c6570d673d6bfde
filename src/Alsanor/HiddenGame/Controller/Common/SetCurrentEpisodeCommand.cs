/*
 * Makes an episode current, given by a string in the command data or falling back to the player's
 * current id. If that episode is already loaded, only the mastery requirements are reapplied.
 * Otherwise the old episode is unloaded, the command is retained, and the loader's callback runs
 * the setup steps in order. Those steps apply stored or default progress, mastery, timer links and
 * background loads, then set the episode current, which releases the command. Localization for the
 * episode is requested right after the load starts, not in the callback.
 */
using System.Linq;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using System;
using System.Collections.Generic;

namespace Alsanor.HiddenGame.Controller.Common
{
	public class SetCurrentEpisodeCommand : Command
	{

		#region Dependencies

		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public IStorageService StorageService { get; set; }

		[Inject]
		public ILoaderService LoaderService { get; set; }

		[Inject]
		public ShowLoadingMenuSignal ShowLoadingMenuSignal { get; set; }

		[Inject]
		public SaveCurrentPlayerSignal SaveCurrentPlayerSignal { get; set; }

		[Inject]
		public ITrackingService TrackingService { get; set; }

		[Inject]
		public EpisodeMasteryConfigManager EpisodeMasteryConfigManager { get; set; }

		[Inject]
		public Model.Player.GameState GameState { get; set; }
		[Inject]
		public AddPostStoryTasksSignal AddPostStoryTasksSignal { get; set; }

		[Inject]
		public ITimeService ServerTimeService { get; set; }
	
		#endregion

		#region implemented abstract members of Command

		string EpisodeId {
			get {
				if (data != null) {
					return (string)((object[])data).FirstOrDefault (d => d is string);
				}
				return Player.CurrentEpisodeId;
			}
		}

		public override void Execute () {
			AlsanorDebug.Log ("set "+EpisodeId);
			if (Player.CurrentEpisode != null) {
				// The same-id path returns without Retain, so the command completes synchronously.
				if(Player.CurrentEpisode.Id == EpisodeId){
					AssignMasteryScoreRequirementsToScenes(Player.CurrentEpisode);//needed for localized stars on flowers when returning to the garden or after tutorial
					return;
				}
				Player.CurrentEpisode.UnloadSceneData ();
			}

			// Keeps the command alive until the load callback calls Release in
			// SetEpisodeAsCurrentEpisode.
			Retain ();

			LoaderService.LoadEpisode (EpisodeId, episode =>
				{
					// The order matters: mastery and timer linking read the scene and task
					// progress only after the stored progress has been applied.
					// CheckIfGameStateIsPersistent reads Player.CurrentEpisode, so it must follow
					// SetEpisodeAsCurrentEpisode.
					InitEpisodeProgress(episode);
					AssignMasteryScoreRequirementsToScenes(episode);
					LinkTimeServiceToTimerTasks(episode);
					StartLoadSceneBackgrounds(episode);
					SetEpisodeAsCurrentEpisode(episode);
					CheckIfGameStateIsPersistent();
				}, true
			);

			Model.Localization.Localization.LoadEpisode(EpisodeId);
		}

		void InitEpisodeProgress (Episode episode)
		{
			// With no stored progress, the episode's own default progress is linked to global
			// progress instead. A finished stored episode also dispatches AddPostStoryTasksSignal.
			EpisodeProgress episodeProgress = StorageService.LoadEpisodeProgress (episode.Id);
			if (episodeProgress != null) {
				LinkGlobalEpisodeProgress (episode, episodeProgress);
				if (episodeProgress.IsFinished){
					AddPostStoryTasksSignal.Dispatch(episode);
				}
				episode.SetProgressAndTriggerRelinkOfSubProgresses (episodeProgress);
			} else {
				LinkGlobalEpisodeProgress (episode, episode.Progress);
			}
		}

		void LinkGlobalEpisodeProgress (Episode episode, EpisodeProgress episodeProgress)
		{
			// Creates the global entry on first sight of an episode. Whichever progress is passed
			// is then pointed at the shared entry, and the whole global map is saved.
			if (!Player.GlobalProgress.ContainsKey (episode.Id)) {
				Player.GlobalProgress [episode.Id] = new GlobalEpisodeProgress { Id = episode.Id };
			}
			GlobalEpisodeProgress.UpdateEpisodeValuesForGlobalProgress (episode, Player.GlobalProgress [episode.Id]);
			episodeProgress.GlobalEpisodeProgress = Player.GlobalProgress [episode.Id];
			StorageService.SaveGlobalProgressAsync (Player.GlobalProgress);
		}

		void AssignMasteryScoreRequirementsToScenes (Episode episode)
		{
			Dictionary<string, int[]> episodeMasteryScoreRequirements = EpisodeMasteryConfigManager.GetMasteryScoreRequirementsEntryForEpisode (episode.Id);
			var badgesEarned = 0;
			foreach (var scene in episode.FindAllItems<Scene>()) {
				// Every scene id must be a key in the episode's requirement table, or the indexer
				// throws.
				scene.MasteryScoreRequirements = episodeMasteryScoreRequirements[scene.Id];
				// Mastery never decreases. For example, stored 3 and calculated 2 keep 3. Each
				// scene's kept value is added to badgesEarned.
				var mastery = System.Math.Max(scene.Progress.CalculatedMastery, scene.Progress.Mastery);
				badgesEarned += mastery;
				scene.Progress.Mastery = mastery;
			}
			// BadgesEarned only grows. With a sum of 5 and a stored 7 it stays 7; a sum of 0 never
			// writes.
			if(badgesEarned > 0 && episode.Progress.BadgesEarned < badgesEarned){
				episode.Progress.BadgesEarned = badgesEarned;
			}
		}

	    void LinkTimeServiceToTimerTasks (Episode episode) {
			foreach (ITimedTask itimedTask in episode.FindTasks<ITimedTask>()){
		        itimedTask.Progress.LinkTimeService(ServerTimeService);
	        }
        }

		void StartLoadSceneBackgrounds (Episode episode)
		{
			// Only discovered scenes get their backgrounds loaded, and no completion callback is
			// passed.
			var scenesToLoad = episode.FindAllItems<Scene> ().Where (s => s.Progress.Discovered);
			foreach (var scene in scenesToLoad) {
				LoaderService.LoadSceneBackground (scene, null);
			}
		}

		void CheckIfGameStateIsPersistent () {
			// An episode with no open story tasks that is not yet finished is marked finished,
			// with a timestamp one hour after DateTime.MinValue.
			if (!Player.CurrentEpisode.HasOpenStoryTasks && !Player.CurrentEpisode.Progress.IsFinished) {
				Player.CurrentEpisode.Progress.Finish (DateTime.MinValue.AddHours (1));
			}
		}
			
		void SetEpisodeAsCurrentEpisode (Episode episode)
		{
			// Compared before assignment, so tracking and the player save fire only when the id
			// actually changes.
			var episodeChanged = Player.CurrentEpisodeId != episode.Id;
			Player.CurrentEpisode = episode;
			if (episodeChanged) {
				TrackingService.TrackEpisodeStart ();
				SaveCurrentPlayerSignal.Dispatch ();
			}
			Release ();
		}
		#endregion
	}
}
