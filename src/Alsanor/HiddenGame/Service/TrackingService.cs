/*
 * Reports gameplay, task, funnel, purchase and generic events to the tracking library. It keeps
 * two counters, the highest funnel step and the total rounds played, in a file under the
 * persistent data path. StandardParameters is registered as a parameter provider in Awake and
 * supplies player, episode, language and device fields. InjectModels must supply the player,
 * settings and episode manager before session callbacks can take a snapshot. Scene and level
 * numbers are made episode-independent by offsetting each episode by SCENES_PER_EPISODE, and
 * counter changes are written in the background under a lock.
 */
using System.Collections.Generic;
using LitJson;
using Promises;
using UnityEngine;
using Alsanor.HiddenGame.Android;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.Tracking;
using Alsanor.Tracking.Parameters;
using Alsanor.Tracking.Tools;
using Alsanor.Services;

namespace Alsanor.HiddenGame.Service
{
	using Alsanor.HiddenGame.Model;
	using Alsanor.HiddenGame.Model.General;
	using Alsanor.HiddenGame.Model.HOGame;
	using Alsanor.HiddenGame.Model.Player.Setting;

	/// <summary>
	/// Writes by indexer, so existing keys with these names are overwritten. Player fields are
	/// added only when Player is set, badge counts only when the current episode exists, language
	/// only when GameSettings is set, and the two device ids always.
	/// </summary>
	public class StandardParameters : IParameterProvider
	{
		public Player Player { get; set; }
		public GameSettings GameSettings { get; set; }

		public void AddParameters(Dictionary<string, object> data)
		{
			if (this.Player != null)
			{
				// param ids reflect old tracking log identifiers for simpler backward comp. in bibeam

				data["eid"] = this.Player.CurrentEpisodeId; //"episode_id"
				data["energy"] = this.Player.Energy;        //"energy_amount",
				data["hac"] = this.Player.Cash;             //"hac_amount",
				data["hints"] = this.Player.RegularHintCharge;  
				data["shints"] = this.Player.SuperHintCharge;

				data["cheater"] = this.Player.Cheated;

			    if (this.Player.CurrentEpisode != null)
			    {
			        var ep = this.Player.CurrentEpisode;
			        data["stars_e"] = ep.Progress.BadgesEarned;
			        data["stars_s"] = ep.Progress.BadgesSpent;
                }
            }

			if (this.GameSettings != null)
			{
				data["game_lng"] = this.GameSettings.Language.ToIsoCode();
			}

			data["android_id"] = AndroidTracking.AndroidId;
			data["plusid"] = AndroidTracking.PlusId;
		}
	}

	// class for tracking event and parameter ids
	public abstract class TrackingIds
	{
		#region Events
		public const string EVENT_LANGUAGE_CHANGE = "language_change";
		#endregion

		#region Test Groups
		#endregion
	}

	public class TrackingService : MonoBehaviour, ITrackingService
	{
		#region Entity
		public const string PERSISTENT_DATA_FILENAME = "trackingPersistentData";

		private Alsanor.HiddenGame.Model.Player.Progress.Player _player;
		private IEpisodeManager _episodeManager;

		private bool _standardParamsAdded;
		/// <summary>
		/// Holds lastFunnelStep and roundsPlayedTotal across runs. It is loaded in Awake, so
		/// members that read it assume Awake has run.
		/// </summary>
		private PersistentData<TrackingServiceData> _persistentData;
		/// <summary>
		/// Changed only by TrackSceneEnd, which increments it; it lives in memory, not in the
		/// persistent file.
		/// </summary>
		private int _roundsPlayedInSession;
		/// <summary>
		/// Snapshot taken in OnSessionStart so that session-end and payment data can set it beside
		/// the current value.
		/// </summary>
		private int _maxPlayableSceneNumberAtSessionStart;

		private StandardParameters _standardParams = new StandardParameters();

		/// <summary>
		/// Serializes the background writes started by SavePersistentData.
		/// </summary>
		private readonly object _lock = new object();
		#endregion

		#region Dependency Injection
		/// <summary>
		/// Until this runs, OnSessionStart returns false and StandardParameters adds only the
		/// device ids.
		/// </summary>
		public void InjectModels(Alsanor.HiddenGame.Model.Player.Progress.Player player, GameSettings settings, IEpisodeManager episodeManager)
		{
			_player = player;
			_standardParams.Player = player;
			_standardParams.GameSettings = settings;
			_episodeManager = episodeManager;
		}
		#endregion

		#region Getters & Setters
		public int LastFunnelStep { get { return _persistentData.data.lastFunnelStep; } }
		#endregion

		#region Unity lifecycle
		private void Awake()
		{
			Alsanor.Tracking.Tracking.Init("collector.tracking.example/w");

			// Order matters here: persistent data is loaded before TrackFunnel reads
			// lastFunnelStep, and the callbacks and provider are set before the first tracked
			// event.
			_persistentData = new PersistentData<TrackingServiceData>(Application.persistentDataPath + "/" + PERSISTENT_DATA_FILENAME);
			_persistentData.Load();

			Alsanor.Tracking.Tracking.onSessionEnd = OnSessionEnd;
		    Alsanor.Tracking.Tracking.onSessionStart = OnSessionStart;

			Alsanor.Tracking.Tracking.AddParameterProvider(_standardParams);

			// starting funnel tracking
			TrackFunnel(FunnelConstants.INIT_START);

			// starting iAd tracking
			Alsanor.Tracking.Tracking.TrackIadInstall();

			// round tracking
			// add tracking lifecycle component to bound game object
			gameObject.AddComponent<TrackingLifeCycleDispatcher>();
		}

	    void Start()
	    {
            // Runs in Start, after Awake has initialised tracking and attached the lifecycle
            // dispatcher.
            Alsanor.Tracking.Tracking.roundTracker.StartLifecycle(Alsanor.Tracking.Tracking.persistentDataPath);
        }

	    /// <summary>
	    /// Returns false, without taking a snapshot, when the player or the episode manager is
	    /// missing.
	    /// </summary>
	    private bool OnSessionStart(Dictionary<string, object> data)
        {
            if (_player != null && _episodeManager != null)
            {
                // backing up values which will be needed later on (they can be changed otherwise)
                _maxPlayableSceneNumberAtSessionStart = GetCurrentMaxPlayableSceneNumber();
                return true;
            }
            return false;
        }
        #endregion

        #region Session Tracker Event Callbacks
        /// <summary>
        /// Adds the session-only and total round counts, plus the level at session start and the
        /// level now.
        /// </summary>
        private void OnSessionEnd(Dictionary<string, object> data)
		{
			data["rounds_s"] = this._roundsPlayedInSession;
			data["rounds_t"] = this._persistentData.data.roundsPlayedTotal;
		    data["startlvl"] = this._maxPlayableSceneNumberAtSessionStart;
            data["lvl"] = GetCurrentMaxPlayableSceneNumber();
        }
		#endregion

		#region Iterative Game Play Event Tracking
		public void TrackSceneStart(HOGameModel gameModel)
		{
            SBS.ErrorTracking.AddBreadcrumb($"TrackSceneStart|gameModel:{gameModel}");
		    SBS.ErrorTracking.AddBreadcrumb($"TrackSceneStart|gameModel.Scene:{gameModel.Scene}");

            Scene scene = gameModel.Scene;

			var rt = Alsanor.Tracking.Tracking.roundTracker;
			var sceneNumber = GetRunningSceneNumber(scene);
		    var sceneCompleteId = scene.CompleteId;

		    var additionalParams = new Dictionary<string, object>()
		    {
                {"tot_score", scene.Progress.TotalScore},   // total score before playing
                {"hi_score", scene.Progress.Highscore},
                {"stars", scene.Progress.Mastery},          // mastery (ribbons etc.) before playing
                {"stars_l", scene.Progress.MasteryLock},
                {"obj", gameModel.HiddenObjectsToFind.Count}			    
		    };

			rt.TrackStartOfRound(sceneNumber, sceneCompleteId, additionalParams);
		}

		public void TrackSceneEnd(HOGameModel gameModel, RoundTracker.RoundOutcome outcome)
		{
			// Both counters rise before the event is built, so rounds_t in later session and
			// payment data already includes this round. The save does not block.
			++_roundsPlayedInSession;
			++_persistentData.data.roundsPlayedTotal;
			SavePersistentData();

			Scene scene = gameModel.Scene;

			var rt = Alsanor.Tracking.Tracking.roundTracker;
			var sceneNumber = GetRunningSceneNumber(scene);
		    var sceneCompleteId = scene.CompleteId;
		    var score = gameModel.LastPlayScore;

            // r_type is -1 and r_amount is 0 when there is no reward, and only the first reward is
            // reported. stars_r is the mastery gained in this round: current mastery minus the
            // value at start.
            var additionalData = new Dictionary<string, object>
		    {
                {"score_t", gameModel.TimeScore},
                {"score_h", gameModel.HintScore},
                {"score_a", gameModel.AccuracyScore},
                {"score_m", gameModel.ScoreMultiplier},
                {"misses", gameModel.MissedClicks},
                {"hints_u", gameModel.HintsUsed},
                {"shints_u", gameModel.SuperHintsUsed},
                {"tot_score", scene.Progress.TotalScore},     // total score after playing
                {"is_high", gameModel.IsHighScore},
                {"r_type", (int) (gameModel.Rewards.Count > 0 ? gameModel.Rewards[0].Type : (PlayerItem) (-1))},
                {"r_amount", gameModel.Rewards.Count > 0 ? gameModel.Rewards[0].Value : 0},
                {"stars_r", scene.Progress.Mastery - gameModel.StartingMastery}
            };

			rt.TrackEndOfRound(sceneNumber, sceneCompleteId, score, outcome, additionalData);
		}

		// DEPRECATED
		public void TrackEpisodeStart()
		{
			Alsanor.Tracking.Tracking.Track("episode_start", null);
		}

		/// <summary>
		/// Sums the round tracker's tries for each level id; an empty sequence sends 0.
		/// </summary>
		public void TrackEpisodeComplete(IEnumerable<string> sceneCompleteIds)
		{
			var totalTries = 0;
			foreach (var sceneCompleteId in sceneCompleteIds)
			{
				totalTries += Alsanor.Tracking.Tracking.roundTracker.GetTriesForLevel(sceneCompleteId);
			}

			var additionalData = new Dictionary<string, object>
			{
				{ "e_rounds", totalTries }
			};

			Alsanor.Tracking.Tracking.Track("episode_complete", additionalData);
		}
		#endregion

		#region Task Tracking
		public void TrackTaskCompleted(ITask task)
		{
			var ad = new Dictionary<string, object>
			{
				{ "task_id", task.CompleteId },
				{ "stars", task.BadgesCost }    // n stars spent for reward
			};

			Alsanor.Tracking.Tracking.Track("task_completed", ad);
		}

		public void TrackPuzzleTaskCompleted(ITask task, int energyRewardAmount)
		{
			var ad = new Dictionary<string, object>
			{
				{ "task_id", task.CompleteId },
				{ "stars", task.BadgesCost },
				{ "r_type", 1 },			    // as only energy rewards available
				{ "r_amount", energyRewardAmount }
			};

			Alsanor.Tracking.Tracking.Track("task_completed", ad);
		}

		/// <summary>
		/// time_l is the remaining time in minutes as a fractional number; for example, 90 seconds
		/// left gives 1.5.
		/// </summary>
		public void TrackTimerTaskTimeSkipped(ITimedTask task, int skipCost)
		{
			var ad = new Dictionary<string, object>
			{
				{ "task_id", task.CompleteId },
				{ "time_l",  task.Progress.TimeSpanTillCompletion.TotalMinutes },
				{ "paid", skipCost }
			};

			Alsanor.Tracking.Tracking.Track("tasktimer_skipped", ad);
		}
		#endregion

		#region Event Funnel Tracking
		/// <summary>
		/// Steps only move forward. With a stored step of 3, step 2 sends nothing and returns 3,
		/// while step 5 is sent, stored and returns 5. A repeated step number is sent once.
		/// </summary>
		public int TrackFunnel(FunnelStep step)
		{

			if (_persistentData.data.lastFunnelStep < step.number)
			{
                var ad = new Dictionary<string, object>
			    {
			        {"step_n", step.number},
			        {"step_d", step.identifier}
			    };


                Alsanor.Tracking.Tracking.Track("funnel", ad);

				_persistentData.data.lastFunnelStep = step.number;
				SavePersistentData();
			}

			return _persistentData.data.lastFunnelStep;
		}
		#endregion

		#region Purchase Tracking
		/// <summary>
		/// rlvl uses the current max playable scene number, so it reflects the level at purchase
		/// time, not at session start.
		/// </summary>
		public void TrackInGamePurchase(PlayerItem playerItem, int price, int amount = 1)
		{
            var ad = new Dictionary<string, object>()
            {
                // required
			    {"rlvl", GetCurrentMaxPlayableSceneNumber()},       // running level

                // optional
			    {"item", playerItem.ToString()},
                {"quantity", amount},
                {"price", price},
            };

            Alsanor.Tracking.Tracking.sessionTracker.AddParameters(ad);
		    Alsanor.Tracking.Tracking.Track("purchase", ad);
		}
		#endregion

		#region Payment Tracking
		/// <summary>
		/// Collects standard, product, counter, session and base parameters, then turns every value
		/// into a string, with null values becoming empty strings. A null shopItem just leaves out
		/// the product fields.
		/// </summary>
		public Dictionary<string, string> GetPaymentTrackingData(ShopEntry shopItem)
		{
		    var ad = new Dictionary<string, object>();

			
			_standardParams.AddParameters(ad);

			if (shopItem != null)
			{
				AddProductData(ad, shopItem);
			}

            ad["rounds_t"] = this._persistentData.data.roundsPlayedTotal;
		    ad["startlvl"] = _maxPlayableSceneNumberAtSessionStart;
		    ad["rlvl"] = GetCurrentMaxPlayableSceneNumber();
		    ad["mfs"] = this._persistentData.data.lastFunnelStep;

			Alsanor.Tracking.Tracking.sessionTracker.AddParameters(ad);
			Alsanor.Tracking.Tracking.baseParameters.AddParameters(ad);


			Dictionary<string,string> data = new Dictionary<string, string>();

			foreach (var keyValuePair in ad)
			{
				data[keyValuePair.Key] = keyValuePair.Value != null ? keyValuePair.Value.ToString() : string.Empty;
			}

			return data;
		}
		#endregion

		#region Event Tracking
	    public void TrackEvent(string eventType, string eventValue)
        {
            var ad = new Dictionary<string, object>
            {
                {"type1", eventType},
                {"type2", eventValue}
            };

            Alsanor.Tracking.Tracking.Track("event", ad);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Requires shopItem.product to be set, since price and currency come from it.
        /// </summary>
        private void AddProductData(Dictionary<string, object> data, ShopEntry shopItem)
        {
            data["item"] = shopItem.playerItem.ToString();
            data["quantity"] = shopItem.amount;
            data["price"] = shopItem.product.priceAmount;
            data["currency"] = shopItem.product.currencyCode;
        }

		/// <summary>
		/// The caller does not wait for the write; the lock keeps two pending writes from running
		/// at once.
		/// </summary>
		private void SavePersistentData()
		{
			Promise.WithAction(()=>
				{
					lock(_lock)
					{
						_persistentData.Write();
						return true;
					}
				});
		}
	    /// <summary>
	    /// Example: for a SCENES_PER_EPISODE of 10, scene 3 in the episode at index 2 gives 23.
	    /// </summary>
	    private int GetRunningSceneNumber(Scene scene)
	    {
	        // as it should be independent from the  episode!
	        return scene.Number + _episodeManager.GetEpisodeIndex(scene.Episode.Id)*GameConstants.SCENES_PER_EPISODE;
	    }

	    /// <summary>
	    /// Applies the same offset scheme to the player's last episode and its count of playable
	    /// scenes. An exception, such as that episode missing from GlobalProgress, is reported as a
	    /// warning and gives 0.
	    /// </summary>
	    private int GetCurrentMaxPlayableSceneNumber()
	    {
	        try
	        {
	            return _episodeManager.GetEpisodeIndex(_player.LastEpisodeId)*GameConstants.SCENES_PER_EPISODE +
	                   _player.GlobalProgress[_player.LastEpisodeId].PlayableScenes;
	        }
	        catch (System.Exception e)
	        {
	            SBS.ErrorTracking.NotifyError(
	                $"Exception when retrieving max playable scene number (player.LastEpisodeId: {(_player.AllEpisodeIds.IsNullOrEmptyList() ? "<NULL>" : _player.LastEpisodeId)}): {e.Message}",
	                e.StackTrace, Alsanor.Services.ErrorTracking.SbsErrorTracking.LogSeverity.Warning);
	            return 0; // default init value
	        }
	    }
		#endregion
	}

	/// <summary>
	/// Public fields starting at 0, so the first funnel step with a number above 0 is always
	/// tracked.
	/// </summary>
	public class TrackingServiceData
	{
		#region Getters & Setters
		public int lastFunnelStep = 0;
	    public int roundsPlayedTotal = 0;
		#endregion
	}
}
