using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Alsanor.Threadsafe
{
	/// <summary>
	/// Clock values that may be read from any thread. time, deltaTime and frameCount mirror
	/// UnityEngine.Time, copied each frame by a hidden persistent object; before its first frame
	/// time counts from the first use of this class and deltaTime and frameCount are 0.
	/// </summary>
	public static class Time
	{
		private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		private static readonly Stopwatch _clock = Stopwatch.StartNew();
		private static readonly object _lock = new object();

		private static float _time;
		private static float _deltaTime;
		private static int _frameCount;
		private static bool _mirrored;
		private static TimeMirror _mirror;

		/// <summary>
		/// The current UTC date and time from the system clock.
		/// </summary>
		public static DateTime UtcNow()
		{
			return DateTime.UtcNow;
		}

		/// <summary>
		/// Whole seconds since 1970-01-01 UTC, now.
		/// </summary>
		public static int EpochTime()
		{
			return EpochTime(UtcNow());
		}

		/// <summary>
		/// Whole seconds between 1970-01-01 UTC and the given time (taken as UTC).
		/// </summary>
		public static int EpochTime(DateTime dateTime)
		{
			return (int)(dateTime - EPOCH).TotalSeconds;
		}

		/// <summary>
		/// Seconds since the start of the game, as of the current frame.
		/// </summary>
		public static float time
		{
			get
			{
				EnsureMirror();
				lock (_lock)
				{
					return _mirrored ? _time : (float)_clock.Elapsed.TotalSeconds;
				}
			}
		}

		/// <summary>
		/// Seconds the last frame took.
		/// </summary>
		public static float deltaTime
		{
			get
			{
				EnsureMirror();
				lock (_lock)
				{
					return _deltaTime;
				}
			}
		}

		/// <summary>
		/// Number of frames since the start of the game.
		/// </summary>
		public static int frameCount
		{
			get
			{
				EnsureMirror();
				lock (_lock)
				{
					return _frameCount;
				}
			}
		}

		private static void EnsureMirror()
		{
			lock (_lock)
			{
				if (_mirror != null)
				{
					return;
				}
				GameObject go = new GameObject("ThreadsafeTime");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_mirror = go.AddComponent<TimeMirror>();
			}
		}

		/// <summary>
		/// Copies the engine's values; called on the main thread each frame.
		/// </summary>
		internal static void Mirror(float time, float deltaTime, int frameCount)
		{
			lock (_lock)
			{
				_time = time;
				_deltaTime = deltaTime;
				_frameCount = frameCount;
				_mirrored = true;
			}
		}
	}

	/// <summary>
	/// Copies UnityEngine.Time into Alsanor.Threadsafe.Time at the start of every frame.
	/// </summary>
	internal class TimeMirror : MonoBehaviour
	{
		private void Awake()
		{
			Copy();
		}

		private void Update()
		{
			Copy();
		}

		private void Copy()
		{
			Time.Mirror(UnityEngine.Time.time, UnityEngine.Time.deltaTime, UnityEngine.Time.frameCount);
		}
	}
}
