/*
 * Decides whether to show the rating filter scene. Every common condition must hold, and then
 * either the early or the late condition. Only in that case does the base retaining command load
 * RatingFilterScene additively. The thresholds all come from the generic config's RatingFilter
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.CDNService;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Controller.Common
{
	public class TryTriggerRatingFlowCommand : LoadAndRetainUntilContextExitedCommand
	{

		#region Dependencies

		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public GenericConfigurationManager GenericConfigurationManager { get; set; }

		[Inject]
		public Model.Player.GameSettings GameSettings { get; set; }

		#endregion

		/// <summary>
		/// These two overrides tell the base loading command which view to load and that it is
		/// loaded additively.
		/// </summary>
		protected override MainView MainView {
			get {
				return MainView.RatingFilterScene;
			}
		}

		protected override bool LoadAdditively {
			get {
				return true;
			}
		}

		protected virtual bool EarlyConditionsFulfilled {
			get {
				// Early path: the player is in the configured end-of-episode id and has played at
				// most maxPlayedSessions sessions in total.
				return ( Player.CurrentEpisodeId == RatingFilter.showAtEndOfEpisodeId) &&
					!(Player.NumTotalSessions > RatingFilter.maxPlayedSessions);
			}
		}

		protected virtual bool LateConditionsFulfilled {
			get {
				// Late path: the player's session history shows enough consecutive days with
				// enough sessions each.
				return HasEnoughConsecutiveDaysAndSessions (Player.SessionData, RatingFilter.consecutivePlayingDays, RatingFilter.sessionsPerDay);
			}
		}

		protected bool CommonConditionsFulfilled {
			get {
				// The player must have chosen Later, not be on a disabled build version, and not
				// have crashed within a day, quit gameplay or already been asked this session.
				return	AAContentManager.HasConnection &&
					GameSettings.AreNotificationSupportedForCurrentLanguage &&
					(Player.RateApp == Model.Player.RateApp.Later) &&
					!RatingFilter.disabledForVersions.Contains(Player.BuildVersion) &&
					!Player.CrashedInLast24Hours &&
					!Player.QuitGameplayInCurrentSession &&
					!Player.AskedForRatingInSession;
			}
		}

		protected GenericConfigurationManager.RatingFilterConfig RatingFilter {
			get {
				return GenericConfigurationManager.RatingFilter;
			}
		}

		#region implemented abstract members of Command

		public override void Execute () {
			AlsanorDebug.Log(CommonConditionsFulfilled, EarlyConditionsFulfilled, LateConditionsFulfilled);
			if (!CommonConditionsFulfilled) {
				return; //nothing has to be done if the general requirements are not met
			}

			if (EarlyConditionsFulfilled || LateConditionsFulfilled) {
				base.Execute ();
			}
		}

		/// <summary>
		/// Index 0 is the most recent day. For example, [3,2,4] with 2 days and 2 sessions per day
		/// checks [3,2] and returns true, while [3,1,4] returns false. Fewer entries than
		/// dayThreshold always returns false.
		/// </summary>
		private bool HasEnoughConsecutiveDaysAndSessions (List<int> consecutivePlayingDaysAndSessions, int dayThreshold, int sessionsPerDayThreshold) {
			return consecutivePlayingDaysAndSessions.Count >= dayThreshold &&
				consecutivePlayingDaysAndSessions.Take (dayThreshold).All (sessionsPerDay => sessionsPerDay >= sessionsPerDayThreshold);
		}


		#endregion
	}
}
