using UnityEngine;

namespace Alsanor.HiddenGame.Android
{
	/// <summary>
	/// Android ids sent with the tracking data: the device's Android id and the Google Play Games
	/// (Google+) user id of the signed-in player.
	/// </summary>
	public static class AndroidTracking
	{
		private static string _androidId;

		/// <summary>
		/// The Play Games user id; set on sign-in, empty after sign-out, null before either.
		/// </summary>
		public static string PlusId { get; set; }

		/// <summary>
		/// Settings.Secure.ANDROID_ID, read once through JNI and then cached.
		/// </summary>
		public static string AndroidId
		{
			get
			{
				if (_androidId == null)
				{
					_androidId = GetAndroidIdNative();
				}
				return _androidId;
			}
		}

		private static string GetAndroidIdNative()
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
			AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
			return secure.CallStatic<string>("getString", contentResolver, "android_id");
		}
	}
}
