namespace Alsanor.HiddenGame.Util
{
	/// <summary>
	/// Time values for log lines and start-up timeouts.
	/// </summary>
	public static class TimeHelper
	{
		/// <summary>
		/// Whole seconds since the app started, in real time (not scaled, not paused).
		/// </summary>
		public static int SecondsSinceStartup
		{
			get { return (int) UnityEngine.Time.realtimeSinceStartup; }
		}
	}
}
