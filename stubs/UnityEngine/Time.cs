// Stand-in for Unity's Time (engine not available here): game time advancing by EngineHost.FrameTime per frame; real time from a clock.
namespace UnityEngine
{
	/// <summary>
	/// Frame timing. Game time steps by <see cref="EngineHost.FrameTime"/> (times
	/// <see cref="timeScale"/>) per frame; realtimeSinceStartup is the real clock.
	/// </summary>
	public static class Time
	{
		/// <summary>
		/// Game seconds since start.
		/// </summary>
		public static float time
		{
			get { return EngineHost.GameTime; }
		}

		/// <summary>
		/// Game seconds of a frame.
		/// </summary>
		public static float deltaTime
		{
			get { return EngineHost.FrameTime * timeScale; }
		}

		public static float timeScale { get; set; } = 1f;

		public static int frameCount
		{
			get { return EngineHost.FrameCount; }
		}

		/// <summary>
		/// Real seconds since start (or since EngineHost.Reset).
		/// </summary>
		public static float realtimeSinceStartup
		{
			get { return EngineHost.RealTime; }
		}
	}
}
