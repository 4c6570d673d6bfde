using System;
using System.IO;
using System.Linq;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Util;
using Alsanor.Tracking;

namespace Alsanor.HiddenGame.Controller.Common
{
	/// <summary>
	/// Updates the per-day session counts that the rating filter uses, then saves the player.
	/// </summary>
	public class UpdateSessionDataForRatingFilterCommand : Command {

		#region Dependencies

		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public SaveCurrentPlayerSignal SaveCurrentPlayerSignal { get; set; }

		[Inject]
		public Service.Configuration.GenericConfigurationManager GenericConfigurationManager { get; set; }

		#endregion

		public override void Execute () {
			if(Player.RateApp == Model.Player.RateApp.Never){
				return;
			}

			var buildVersion = Alsanor.Tracking.Parameters.BuildVersion.version;
			if (string.IsNullOrEmpty (buildVersion)) {
				//if client initializing fails due to missing config, there is no instance of the Alsanor Client,
				//thus taking the version from the application info does not work and has to be loaded directly from file system
				var bundledVersion = Util.Versioning.Version.Load();
				buildVersion = bundledVersion.ToString ();
			}
			//store only version changes after ignoring the rating prompt -> !(no||later)
			if (Player.RateApp == Model.Player.RateApp.No &&
				Player.BuildVersion != null &&
				string.Compare (Player.BuildVersion, buildVersion, StringComparison.OrdinalIgnoreCase) == 0
			) {
				return;
			}
			Player.RateApp = Model.Player.RateApp.Later;
			Player.BuildVersion = buildVersion;

			// Day borders use the UTC date.
			var currentSessionStart = DateTime.UtcNow;
			var currentDayStart = currentSessionStart.Date;
			var previousDayStart = currentDayStart.Subtract (TimeSpan.FromDays (1));
			var lastSessionEnd = Constants.AppConstants.GetSessionEnd();
			if (lastSessionEnd.Date == currentDayStart) {
				//another sessions on current day
				if (Player.SessionData.IsNullOrEmptyList ()) {
					Player.SessionData = new System.Collections.Generic.List<int>{ 1 };
				} else {
					// Index 0 is today's count. Example: [2,5] on another session the same day
					// becomes [3,5].
					Player.SessionData [0]++;
				}
			} else if (lastSessionEnd.Date == previousDayStart ||
						lastSessionEnd == DateTime.MinValue) {
				//first session on a new day or player start (but first ever session)
				Player.SessionData.Insert (0, 1);
			} else {
				//more than one consecutive day missed
				Player.SessionData.Clear ();
			}

			// clear history not used anymore
			var nDays = GenericConfigurationManager.RatingFilter.consecutivePlayingDays;
			var redundantEntryCount = Player.SessionData.Count - nDays;
			if (redundantEntryCount > 0) {
				// Keeps only the newest nDays entries. Example: nDays 3 and [1,2,3,4] becomes
				// [1,2,3].
				Player.SessionData.RemoveRange (nDays, redundantEntryCount);
			}

			Player.CrashedInLast24Hours = CrashMarkerForLast24HoursExists (currentSessionStart);

			Constants.AppConstants.SetSessionStart (currentSessionStart);

			Player.NumTotalSessions++;

			SaveCurrentPlayerSignal.Dispatch ();
		}

		bool CrashMarkerForLast24HoursExists (DateTime now) {
			string[] markerFile = Directory.GetFiles (Constants.AppConstants.CRASH_MARKER_DIR);
			foreach (var filename in markerFile) {
				long ticks;
				if (long.TryParse (Path.GetFileNameWithoutExtension (filename), out ticks)) {
					// Marker file names are tick counts; any file whose name doesn't parse as
					// ticks is ignored.
					if (new DateTime (ticks).AddDays (1) > now) {
						return true;
					}
				}
			}
			return false;
		}
	}
}
