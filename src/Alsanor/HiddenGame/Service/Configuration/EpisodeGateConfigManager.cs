using System;
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.Services.Core.Data;
using UnityEngine;

namespace Alsanor.HiddenGame.Service.Configuration
{
	public class EpisodeGateConfigManager : IConfigHolder
	{
		[Inject]
		public TimerPriceConfigManager TimerPriceConfigManager { get; set; }

		[Inject]
		public IEpisodeManager EpisodeManager { get; set; }

		[Inject]
		public HiddenGame.Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public ITimeService TimeService { get; set; }

		public class EpisodeGateConfigEntry
        {
            public int price;
            public int episodeIndex;
            public int hours;
        }

        public class EpisodeGateConfig
        {
            public int defaultTimeInHours;
            public int preorderDiscount;
			public int preorderPrice;

            public List<EpisodeGateConfigEntry> costOverrides;
        }

		private EpisodeGateConfig _gateConfig;

		/// <summary>
		/// preorderDiscount is in hours; 12 gives a 12-hour span.
		/// </summary>
		public TimeSpan PreorderDiscount
		{
			get
			{
				return new TimeSpan(_gateConfig.preorderDiscount, 0, 0);
			}
		}

		public int PreorderPrice
		{
			get
			{
				return _gateConfig.preorderPrice;
			}
		}


		public int GetNextEpisodeUnlockCost(string episodeId)
		{
			// Rounds up, so 10 min 1 s left is priced as 11 minutes.
			int durationInMinutes = (int)System.Math.Ceiling(RemainingUnlockTimeForNextEpisode(episodeId).TotalMinutes);
			int initialDurationInMinutes = InitialUnlockTime(episodeId);

			return TimerPriceConfigManager.GetSkipPrice(durationInMinutes, initialDurationInMinutes);
		}

        /// <summary>
        /// Returns remaining time until the next episode is released.
        /// </summary>
        /// <param name="currentEpisodeId">Episode identifier.</param>
        public TimeSpan TimeUntilReleaseOfNextEpisode(string currentEpisodeId)
        {
			var releaseDateOfNextEpisode = EpisodeManager.GetNextEpisodeReleaseDate(currentEpisodeId);

            var ret = releaseDateOfNextEpisode - TimeService.CurrentTime;

			if (HasPreorderedNextEpisode(currentEpisodeId))
			{
				// A preorder moves the release earlier by preorderDiscount hours. For example, 30
				// h to release minus 12 h gives 18 h.
				ret -= new TimeSpan(_gateConfig.preorderDiscount, 0, 0);
			}

			return ret;

        }

		public bool HasPreorderedNextEpisode(string currentEpisodeId)
		{
			return Player.GlobalProgress[currentEpisodeId].HasPreorderedNextEpisode;
		}

		/// <summary>
		/// If the next Episode is already released, this method returns the remaining unlock time.
		/// If the next episode is not yet released this method returns the time until release + preorder discount.
		/// </summary>
		/// <returns>The remaining unlock time for next episode.</returns>
		public TimeSpan RemainingUnlockTimeForNextEpisode(string episodeId)
		{
			var remainingTimeToRelease = TimeUntilReleaseOfNextEpisode(episodeId);

			if (HasPreorderedNextEpisode(episodeId))
			{
				return remainingTimeToRelease;
			}

			var totalUnlockTimeSpan =  new TimeSpan(GetNextEpisodeUnlockTimeInHours(episodeId), 0, 0);

			// The timer starts when the episode was finished. For example, a 24 h gate finished 10
			// h ago leaves 14 h; the result goes negative once the time has passed.
			var remainingTime = totalUnlockTimeSpan - (TimeService.CurrentTime - Player.GlobalProgress[episodeId].DateFinished);

			// if the next Episode in store and cant be unlocked by timer, the time to release is the remaining time
			remainingTime = !EpisodeManager.GetNextEpisodeIsReleased(episodeId) ? remainingTimeToRelease : remainingTime;

			return remainingTime;
		}

        /// <summary>
        /// Returns duration for the next episode unlock in minutes.
        /// </summary>
        /// <param name="episodeId">Episode identifier.</param>
        public int InitialUnlockTime(string episodeId)
        {
            // Hours are converted to minutes to match GetNextEpisodeUnlockCost; for example, 24 h
            // is 1440.
            return GetNextEpisodeUnlockTimeInHours(episodeId) * 60;
        }

		public bool IsGateFinished(string episodeId)
		{
			// Zero or negative remaining time counts as open.
			return (RemainingUnlockTimeForNextEpisode(episodeId).Ticks <= 0);
		}

		public int GetNextEpisodeUnlockTimeInHours(string episodeId)
		{
			EpisodeGateConfigEntry entry = FindOverwritenConfigForNextEpisode(episodeId);

			if (entry != null)
			{
				return entry.hours;
			}

			return _gateConfig.defaultTimeInHours;
		}

		private EpisodeGateConfigEntry FindOverwritenConfigForNextEpisode(string episodeId)
		{
            int nextEpisodeIndex = EpisodeManager.GetNextEpisodeIndex(episodeId);

            // Overrides are matched by next-episode index, and the first match wins. costOverrides
            // must be present in the JSON, or this throws.
            return _gateConfig.costOverrides.Find((egce) => egce.episodeIndex == nextEpisodeIndex);
		}

		#region IConfigHolder

		public void UpdateConfig(String json)
		{
			_gateConfig = Json.Deserialize<EpisodeGateConfig>(json);
        }

		#endregion
	}
}
