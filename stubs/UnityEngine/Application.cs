// Stand-in for Unity's Application (engine not available here): the Android device's paths and state, level loading, log callbacks, URL and quit hooks.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The running app. The platform is always Android, the game's own platform.
	/// <see cref="persistentDataPath"/> comes from the environment variable HIDDENGAME_DATA (else a
	/// folder under the temp folder); <see cref="streamingAssetsPath"/> is an Android-style
	/// "jar:file://…!/assets" URL that WWW reads from the build output's Assets/StreamingAssets.
	/// </summary>
	public static class Application
	{
		/// <summary>
		/// Receives every log message: (message, stack trace, type).
		/// </summary>
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		/// <summary>
		/// The part of a streamingAssetsPath URL after which paths map into Assets/StreamingAssets.
		/// </summary>
		internal const string ApkAssetsMarker = "!/assets";

		private static readonly object LogLock = new object();
		private static LogCallback _logCallback;

		[ThreadStatic]
		private static bool _inCallback;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("HIDDENGAME_DATA");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Path.GetTempPath(), "hiddengame-data");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Where the game's installed package would be (a name only; nothing is stored there).
		/// </summary>
		internal static string ApkPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "base.apk"); }
		}

		public static string streamingAssetsPath
		{
			get { return "jar:file://" + ApkPath + ApkAssetsMarker; }
		}

		/// <summary>
		/// The folder that WWW reads for streamingAssetsPath URLs.
		/// </summary>
		internal static string StreamingAssetsFolder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets"); }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		public static int targetFrameRate { get; set; } = 30;

		/// <summary>
		/// Loads a level in the background; it activates a frame or two later (not before
		/// allowSceneActivation is true), replacing every object not kept with DontDestroyOnLoad.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return new LevelLoadOperation(levelName, false);
		}

		/// <summary>
		/// As LoadLevelAsync, keeping the objects already there.
		/// </summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			return new LevelLoadOperation(levelName, true);
		}

		/// <summary>
		/// Sets the handler of all log messages (null removes it).
		/// </summary>
		public static void RegisterLogCallback(LogCallback handler)
		{
			lock (LogLock)
			{
				_logCallback = handler;
			}
		}

		/// <summary>
		/// Prints the URL: there is no browser here.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("[OpenURL] " + url);
		}

		/// <summary>
		/// Asks the host to stop (EngineHost.QuitRequested).
		/// </summary>
		public static void Quit()
		{
			EngineHost.QuitRequested = true;
		}

		internal static bool HasLogCallback
		{
			get { return _logCallback != null; }
		}

		internal static void ClearLogCallbacks()
		{
			RegisterLogCallback(null);
		}

		/// <summary>
		/// Prints a log message and hands it to the registered handler.
		/// </summary>
		internal static void Deliver(string message, string stackTrace, LogType type)
		{
			lock (LogLock)
			{
				string prefix = type == LogType.Log ? string.Empty : "[" + type + "] ";
				Console.WriteLine(prefix + message);
				if (type == LogType.Exception)
				{
					Console.WriteLine(stackTrace);
				}
				LogCallback handler = _logCallback;
				if (handler != null && !_inCallback)
				{
					_inCallback = true;
					try
					{
						handler(message, stackTrace, type);
					}
					catch (Exception e)
					{
						Console.WriteLine("[Exception in log callback] " + e);
					}
					finally
					{
						_inCallback = false;
					}
				}
			}
		}
	}
}
