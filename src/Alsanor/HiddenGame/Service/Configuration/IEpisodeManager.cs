/*
 * Declares lookups and gating checks over episode ids, and receives its data as JSON through the
 * inherited UpdateConfig. Ids map to indices and back, and the previous and next episodes are
 * found from a given id. Release, early-access, unlock, start and preorder checks tell whether the
 * player may move on to the next episode. Progress for the neighbouring episodes is returned as
 * GlobalEpisodeProgress entries.
 */
using System;
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Service.Configuration
{
	public interface IEpisodeManager : IConfigHolder
	{
		List<string> AllEpisodes { get; }
		List<string> AvailableEpisodesPlusOne { get; }

		string GetEpisodeId(int episodeIndex);
		int GetNextEpisodeIndex (string episodeId);
		int GetEpisodeIndex(string episodeId);
		int GetPreviousEpisodeIndex(string episodeId);
		string GetNextEpisodeId(string episodeId);
		string GetPreviousEpisodeId(string episodeId);
		bool GetNextEpisodeIsReleased(string episodeId);
		bool GetNextEpisodeIsEarlyAccess(string episodeId);
		bool NextEpisodeUnlocked(string episodeId);
		bool IsNextEpisodeAccessible(string currentEpisodeId);
		bool HasPreorderedNextEpisode(string currentEpisodeId);
		bool EpisodeUnlocked(string episodeId);
		bool NextEpisodeWasStarted(string episodeId);
		bool EpisodeWasStarted(string episodeId);
		bool PreviousEpisodeFinished(string id);
		DateTime GetNextEpisodeReleaseDate(string currentEpisodeId);
		/// <summary>
		/// Takes no episode id, unlike the per-episode queries above, and returns a single gate
		/// state.
		/// </summary>
		EpisodeGateState GetEpisodeState();
		List<GlobalEpisodeProgress> GlobalEpisodeProgresses { get; }
		GlobalEpisodeProgress GetNextGlobalEpisodeProgress(string episodeId);
		GlobalEpisodeProgress GetPreviousGlobalEpisodeProgress(string episodeId);
	}
}
