/*
 * Answers ordering and gating questions about episodes from a release list that UpdateConfig loads
 * from JSON. UpdateConfig must run before the other members, because most of them index that list.
 * Episode order is list order: next and previous lookups go through GetEpisodeIndex, and -1 marks
 * a missing neighbour. Gate logic combines release dates from the list, the preorder discount
 * window and unlock costs from EpisodeGateConfigManager, and the player's per-episode progress,
 * where having a GlobalProgress entry means the episode was started. GetEpisodeState folds these
 * into one EpisodeGateState for the current episode.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player;

/// <summary>
/// One JSON entry of the release list: an episode id and the time from which it counts as released
/// when compared with TimeService.CurrentTime.
/// </summary>
public class EpisodeReleaseListEntry
{
	public string id;
	public DateTime releaseDate;
}

namespace Alsanor.HiddenGame.Service.Configuration
{
	public class EpisodeManager : IConfigHolder, IEpisodeManager {
		/// <summary>
		/// The order of this list is the episode order; it stays null until UpdateConfig runs.
		/// </summary>
		private List<EpisodeReleaseListEntry> episodeReleaseList;

		[Inject] public GameSettings GameSettings { get; set; }
		[Inject] public Player Player { get; set; }
		[Inject] public EpisodeGateConfigManager EpisodeGateConfigManager { get; set; }
		[Inject] public ITimeService TimeService { get; set; }

		public EpisodeManager() { }

		/// <summary>
		/// Ids of every configured episode in list order, rebuilt as a new list on each get.
		/// </summary>
		public List<string> AllEpisodes {
			get { return (from e in episodeReleaseList
				select e.id).ToList(); }
		}

		/// <summary>
		/// Ids of episodes whose release time has passed, plus one locked episode for the gate,
		/// rebuilt on each get.
		/// </summary>
		public List<string> AvailableEpisodesPlusOne {
			get {
				List<string> listOfAvailableEpisodes = new List<string> ();
				foreach (EpisodeReleaseListEntry entry in episodeReleaseList) {
					DateTime releaseDate = entry.releaseDate;

					//when existing player has preorderd one episode ealier
					GlobalEpisodeProgress previousEpisodeProgress = GetPreviousGlobalEpisodeProgress (entry.id);
					if (previousEpisodeProgress != null && previousEpisodeProgress.HasPreorderedNextEpisode) {
						releaseDate = GetNextEpisodeReleaseDate(GetPreviousEpisodeId(entry.id));
					}

					if (TimeService.CurrentTime  >= releaseDate) {
						listOfAvailableEpisodes.Add (entry.id); 
					}
				}

				// Add first locked episode because we need it for the gate
				if (episodeReleaseList.Count > listOfAvailableEpisodes.Count) {
					listOfAvailableEpisodes.Add (episodeReleaseList[listOfAvailableEpisodes.Count].id);
				}
				return listOfAvailableEpisodes; 
			}
		}

		public string GetEpisodeId(int episodeIndex) {
			// Returns null before UpdateConfig; an index outside the list throws.
			return episodeReleaseList != null ? episodeReleaseList[episodeIndex].id : null;
		}

		/// <summary>
		/// Builds the gate view for the player's current episode; if that episode is the last in
		/// the list, the release date lookups below index -1 and throw.
		/// </summary>
		public EpisodeGateState GetEpisodeState() {
			var state = new EpisodeGateState () {
				isReleased = GetNextEpisodeIsReleased (Player.CurrentEpisode.Id),
				wasPreordered = HasPreorderedNextEpisode (Player.CurrentEpisodeId),
			};
			bool nextEpisodeUnlocked = NextEpisodeUnlocked (Player.CurrentEpisodeId);
			// The unlock offer appears only once the next episode is released but not yet
			// unlocked; the preorder offer appears only while it is unreleased and not already
			// accessible through early access.
			state.showUnlock = state.isReleased && !nextEpisodeUnlocked;
			state.showAvailable = IsNextEpisodeAccessible (Player.CurrentEpisodeId);
			state.showPreorder = !state.isReleased && !state.showAvailable;

			// Released episodes cost their unlock price, unreleased ones the flat preorder price.
			state.price = state.isReleased ? EpisodeGateConfigManager.GetNextEpisodeUnlockCost (Player.CurrentEpisodeId)
				: EpisodeGateConfigManager.PreorderPrice;

			//discount
			bool isEarlyUnlockException = EpisodeGateConfigManager.RemainingUnlockTimeForNextEpisode(Player.CurrentEpisodeId).TotalHours <= EpisodeGateConfigManager.PreorderDiscount.TotalHours;
			if (isEarlyUnlockException) {
				state.earlyAccessText = Model.Localization.Localization.GetText("episodegatescene.panelunlock.panelbottomtext.labelsecondline");
			} else {
				state.earlyAccessText = Model.Localization.Localization.GetFormattedText("episodegatescene.panelpreorder.panelbottomtext.labelsecondline", EpisodeGateConfigManager.PreorderDiscount.TotalHours);
			}

			return state;
		}

		/// <summary>
		/// Position in the list, or -1 when no entry has this id; with duplicate ids the first one
		/// wins.
		/// </summary>
		public int GetEpisodeIndex(string episodeId) {
			return episodeReleaseList.FindIndex (e => e.id == episodeId);
		}

		/// <summary>
		/// Returns -1 for the last episode; an unknown id gives current -1 and so index 0, the
		/// first episode.
		/// </summary>
		public int GetNextEpisodeIndex(string episodeId) {
			int current = GetEpisodeIndex(episodeId);
			int next = current + 1;
			return next < episodeReleaseList.Count ? next : -1;
		}

		public bool HasPreorderedNextEpisode(string currentEpisodeId) {
			// Indexes GlobalProgress without the ContainsKey check used elsewhere, so the current
			// episode must already have progress.
			return Player.GlobalProgress[currentEpisodeId].HasPreorderedNextEpisode;
		}

		/// <summary>
		/// Returns -1 for the first episode and for an unknown id, whose index -1 gives -2.
		/// </summary>
		public int GetPreviousEpisodeIndex(string episodeId) {
			int current = GetEpisodeIndex(episodeId);
			int prev = current - 1;
			return prev >= 0 ? prev : -1;
		}

		public bool GetNextEpisodeIsReleased(string episodeId) {
			return TimeService.CurrentTime >= GetNextEpisodeReleaseDate(episodeId);
		}

		/// <summary>
		/// Early access opens PreorderDiscount before the release date, as computed in
		/// GetNextEpisodeEarlyAccessDate.
		/// </summary>
		public bool GetNextEpisodeIsEarlyAccess(string episodeId) {
			return TimeService.CurrentTime >= GetNextEpisodeEarlyAccessDate(episodeId);
		}

		private bool PrevEpisodeExists(string episodeId) {
			return GetPreviousEpisodeIndex (episodeId) != -1;
		}

		public string GetNextEpisodeId(string episodeId) {
			int next = GetNextEpisodeIndex(episodeId);
			return next > -1 ? episodeReleaseList[next].id : null;
		}

		public string GetPreviousEpisodeId(string episodeId) {
			return PrevEpisodeExists(episodeId) ? episodeReleaseList[GetPreviousEpisodeIndex(episodeId)].id : null;
		}

		public bool NextEpisodeUnlocked(string episodeId) {
			return EpisodeUnlocked(GetNextEpisodeId(episodeId));
		}

		/// <summary>
		/// Precondition: the episode must have a next one; for the last episode the index is -1 and
		/// the list indexer throws.
		/// </summary>
		public DateTime GetNextEpisodeReleaseDate(string currentEpisodeId) {
			int nextEpisodeIndex = GetNextEpisodeIndex (currentEpisodeId);
			return episodeReleaseList [nextEpisodeIndex].releaseDate;
		}

		public DateTime GetNextEpisodeEarlyAccessDate(string currentEpisodeId) {

			int nextEpisodeIndex = GetNextEpisodeIndex (currentEpisodeId);
			// Example: a release at noon on day 10 with a 48-hour discount gives early access from
			// noon on day 8.
			return episodeReleaseList [nextEpisodeIndex].releaseDate - EpisodeGateConfigManager.PreorderDiscount;
		}

		/// <summary>
		/// Accessible means unlocked and, for players who preordered, past the early access date;
		/// for everyone else it means past the real release date.
		/// </summary>
		public bool IsNextEpisodeAccessible(string currentEpisodeId) {
			bool nextUnlocked = NextEpisodeUnlocked (currentEpisodeId);
			bool canUnlock = false;

			if (HasPreorderedNextEpisode (currentEpisodeId)) {
				canUnlock = nextUnlocked && GetNextEpisodeIsEarlyAccess (currentEpisodeId);
			} else {
				canUnlock = nextUnlocked && GetNextEpisodeIsReleased (currentEpisodeId);
			}

			return canUnlock;
		}

		/// <summary>
		/// An episode is unlocked if the player already has it, if it has no previous entry (the
		/// first episode or an unknown id), or if the previous episode is finished and either its
		/// gate was passed or the unlock cost is zero or less.
		/// </summary>
		public bool EpisodeUnlocked(string episodeId) {
			if (Player.AllEpisodeIds.Contains (episodeId)) {
				return true;
			}

			string previousEpisodeId = GetPreviousEpisodeId(episodeId);
			if (previousEpisodeId == null)
				return true;

			// Both gate checks need the previous episode to be finished, so a started but
			// unfinished one keeps this episode locked even when unlocking is free.
			if (Player.GlobalProgress.ContainsKey (previousEpisodeId) && Player.GlobalProgress [previousEpisodeId].IsFinished) {
				//prev gate passed?         //gate unlocked?
				if (EpisodeGateConfigManager.IsGateFinished (previousEpisodeId) || EpisodeGateConfigManager.GetNextEpisodeUnlockCost(previousEpisodeId) <= 0) {
					return true;
				}
			}
			return false;
		}

		public bool NextEpisodeWasStarted(string episodeId) {
			string nextId = GetNextEpisodeId(episodeId);
			return EpisodeWasStarted (nextId);
		}

		/// <summary>
		/// Started means a GlobalProgress entry exists; a null id, as GetNextEpisodeId returns for
		/// the last episode, counts as not started.
		/// </summary>
		public bool EpisodeWasStarted(string episodeId)	{
			return episodeId != null ? Player.GlobalProgress.ContainsKey (episodeId) : false;
		}

		/// <summary>
		/// Progress for each id from AvailableEpisodesPlusOne, in that order; missing ones become
		/// fresh objects with only Id set, and these are not stored back into
		/// Player.GlobalProgress.
		/// </summary>
		public List<GlobalEpisodeProgress> GlobalEpisodeProgresses {
			get {
				List<GlobalEpisodeProgress> list = new List<GlobalEpisodeProgress>();
				foreach(string epId in AvailableEpisodesPlusOne) {
					GlobalEpisodeProgress episodeProgress = null;
					if (!Player.GlobalProgress.TryGetValue (epId, out episodeProgress)) {
						episodeProgress = new GlobalEpisodeProgress () {
							Id = epId,
						};
					}
					list.Add (episodeProgress);
				}
				return list;
			}
		}

		/// <summary>
		/// Returns null for the last episode and for a next episode that has no progress yet.
		/// </summary>
		public GlobalEpisodeProgress GetNextGlobalEpisodeProgress(string episodeId) {
			string nextId = GetNextEpisodeId(episodeId);
			if (nextId != null && Player.GlobalProgress.ContainsKey (nextId)) {
				return Player.GlobalProgress [nextId];
			}
			return null;
		}

		public GlobalEpisodeProgress GetPreviousGlobalEpisodeProgress(string episodeId) {
			string previousId = GetPreviousEpisodeId(episodeId);
			if (previousId != null && Player.GlobalProgress.ContainsKey (previousId)) {
				return Player.GlobalProgress [previousId];
			}
			return null;
		}

		/// <summary>
		/// True when there is no previous episode; false when the previous one exists but has no
		/// progress entry.
		/// </summary>
		public bool PreviousEpisodeFinished(string episodeId) {
			GlobalEpisodeProgress prevProgress = GetPreviousGlobalEpisodeProgress (episodeId);

			return GetPreviousEpisodeId(episodeId) == null || (prevProgress != null && prevProgress.IsFinished);
		}

		/// <summary>
		/// Replaces the whole list; members read it on every call, so their results change right
		/// after.
		/// </summary>
		public void UpdateConfig(string json) {
			episodeReleaseList = Alsanor.Services.Core.Data.Json.Deserialize<List<EpisodeReleaseListEntry>>(json, false);
		}
	}
}
