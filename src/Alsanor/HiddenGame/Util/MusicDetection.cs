using System;

namespace Alsanor.HiddenGame.Util
{
	/// <summary>
	/// Knows whether the device plays music of its own (another app's player), so the game can mute
	/// its playlist. The device reports it from native code, which is not here.
	/// </summary>
	public static class MusicDetection
	{
		/// <summary>
		/// Raised with the device's state string each time it reports a change.
		/// </summary>
		public static event Action<string> OnMusicStateChanged;

		/// <summary>
		/// True while the device reports its own music playing; false, as no device reports here.
		/// </summary>
		public static bool IsMusicPlaying()
		{
			return false;
		}
	}
}
