using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Tracking.Constants;
using Alsanor.Tracking.Tools;

namespace Alsanor.Tracking
{
	/// <summary>
	/// Tracks rounds (played levels): start and end calls with the level, its name, the number of
	/// the try for that level and the round's length; the tries per level are kept on disk.
	/// </summary>
	public class RoundTracker
	{
		/// <summary>
		/// How a round ended.
		/// </summary>
		public enum RoundOutcome
		{
			RoundWon,
			RoundLost,
			RoundQuitOrCanceled
		}

		/// <summary>
		/// Stored state: the tries per level name.
		/// </summary>
		public class RoundTrackerData
		{
			public Dictionary<string, int> triesPerLevel = new Dictionary<string, int>();
		}

		public const string PERSISTENT_DATA_FILENAME = "roundTracker";

		private readonly object _lock = new object();
		private PersistentData<RoundTrackerData> _persistentData;
		private DateTime _roundStart;

		/// <summary>
		/// Loads the stored tries from the given folder; call before tracking rounds.
		/// </summary>
		public void StartLifecycle(string persistentDataPath)
		{
			lock (_lock)
			{
				_persistentData = new PersistentData<RoundTrackerData>(Path.Combine(persistentDataPath, PERSISTENT_DATA_FILENAME));
				_persistentData.Load();
			}
		}

		/// <summary>
		/// Counts a new try for the level and sends the round start call.
		/// </summary>
		public void TrackStartOfRound(int level, string levelName, Dictionary<string, object> additionalData)
		{
			int tries;
			lock (_lock)
			{
				EnsureLoaded();
				_persistentData.data.triesPerLevel.TryGetValue(levelName, out tries);
				tries++;
				_persistentData.data.triesPerLevel[levelName] = tries;
				_persistentData.Write();
				_roundStart = Alsanor.Threadsafe.Time.UtcNow();
			}
			Dictionary<string, object> data = Copy(additionalData);
			data["lvl"] = level;
			data["lvl_name"] = levelName;
			data["try"] = tries;
			Tracking.Track(CallId.ROUND_START, data);
		}

		/// <summary>
		/// Sends the round end call with score, outcome (as number) and the round's length in
		/// seconds.
		/// </summary>
		public void TrackEndOfRound(int level, string levelName, long score, RoundOutcome outcome, Dictionary<string, object> additionalData)
		{
			Dictionary<string, object> data = Copy(additionalData);
			data["lvl"] = level;
			data["lvl_name"] = levelName;
			data["try"] = GetTriesForLevel(levelName);
			data["score"] = score;
			data["outcome"] = (int)outcome;
			lock (_lock)
			{
				data["duration"] = (int)(Alsanor.Threadsafe.Time.UtcNow() - _roundStart).TotalSeconds;
			}
			Tracking.Track(CallId.ROUND_END, data);
		}

		/// <summary>
		/// How many rounds of the level were started; 0 for an unknown level.
		/// </summary>
		public int GetTriesForLevel(string levelName)
		{
			lock (_lock)
			{
				EnsureLoaded();
				int tries;
				_persistentData.data.triesPerLevel.TryGetValue(levelName, out tries);
				return tries;
			}
		}

		private void EnsureLoaded()
		{
			if (_persistentData == null)
			{
				StartLifecycle(Tracking.persistentDataPath);
			}
		}

		private static Dictionary<string, object> Copy(Dictionary<string, object> data)
		{
			return data != null ? new Dictionary<string, object>(data) : new Dictionary<string, object>();
		}
	}
}
