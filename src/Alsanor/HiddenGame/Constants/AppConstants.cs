using System;
using System.IO;
using UnityEngine;

namespace Alsanor.HiddenGame.Constants
{
	/// <summary>
	/// App-wide session bookkeeping for the rating filter: the start and end time of the last
	/// session and the folder of crash markers, all as files under the persistent data path. Plain
	/// files (not PlayerPrefs), because the session end is written from a background thread.
	/// </summary>
	public static class AppConstants
	{
		private const string SESSION_START_FILE = "session_start";
		private const string SESSION_END_FILE = "session_end";

		private static string _dataPath
		{
			get { return Application.persistentDataPath; }
		}

		/// <summary>
		/// Folder of the crash markers, ending with a separator so a file name can be appended.
		/// Created when missing.
		/// </summary>
		public static string CRASH_MARKER_DIR
		{
			get { return CreateCrashMarkerDir(); }
		}

		public static DateTime GetSessionStart()
		{
			return ReadTime(SESSION_START_FILE);
		}

		public static void SetSessionStart(DateTime time)
		{
			WriteTime(SESSION_START_FILE, time);
		}

		public static DateTime GetSessionEnd()
		{
			return ReadTime(SESSION_END_FILE);
		}

		public static void SetSessionEnd(DateTime time)
		{
			WriteTime(SESSION_END_FILE, time);
		}

		private static string CreateCrashMarkerDir()
		{
			string dir = Path.Combine(_dataPath, "crash_markers") + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// The stored time, or DateTime.MinValue when none was stored yet.
		/// </summary>
		private static DateTime ReadTime(string fileName)
		{
			string path = Path.Combine(_dataPath, fileName);
			long ticks;
			if (File.Exists(path) && long.TryParse(File.ReadAllText(path).Trim(), out ticks))
			{
				return new DateTime(ticks, DateTimeKind.Utc);
			}
			return DateTime.MinValue;
		}

		private static void WriteTime(string fileName, DateTime time)
		{
			File.WriteAllText(Path.Combine(_dataPath, fileName), time.Ticks.ToString());
		}
	}
}
