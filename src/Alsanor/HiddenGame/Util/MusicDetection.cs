using System;

namespace Alsanor.HiddenGame.Util
{
	/// <summary>
	/// Knows whether the device plays music of its own (another app's player), so the game can mute
	/// its playlist. The device reports changes through <see cref="SetMusicState"/>.
	/// </summary>
	public static class MusicDetection
	{
		/// <summary>
		/// The state string the device sends while its music plays.
		/// </summary>
		public const string STATE_PLAYING = "playing";

		private static bool _musicPlaying;

		/// <summary>
		/// Raised with the device's state string each time it reports a change.
		/// </summary>
		public static event Action<string> OnMusicStateChanged;

		/// <summary>
		/// True while the device reports its own music playing; false until it reports anything.
		/// </summary>
		public static bool IsMusicPlaying()
		{
			return _musicPlaying;
		}

		/// <summary>
		/// Called by the device when its music starts or stops; state is "playing" or any other
		/// text for stopped.
		/// </summary>
		public static void SetMusicState(string state)
		{
			_musicPlaying = string.Equals(state, STATE_PLAYING, StringComparison.OrdinalIgnoreCase);
			var handler = OnMusicStateChanged;
			if (handler != null)
			{
				handler(state);
			}
		}
	}
}
