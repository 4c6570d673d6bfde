/*
 * Reads the Android package's versionCode once through the Unity JNI bridge and keeps it as a
 * string for later reads.
 */
using UnityEngine;

namespace Alsanor.Tracking.Parameters
{
    public static class BuildVersion
    {
        private static string _version;

        public static string version
        {
            get
            {
                // Null means not fetched yet; once a value is stored, it is never fetched again.
                if (_version == null)
                {
                    _version = GetValueNative();
                }
                return _version;
            }
        }

        /// <summary>
        /// Asks the current Unity activity's PackageManager for its own package info with flags 0,
        /// then turns the integer versionCode into text; for example, 42 becomes "42".
        /// </summary>
        private static string GetValueNative()
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

            string packageName = currentActivity.Call<string>("getPackageName");

            AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
            return packageInfo.Get<int>("versionCode").ToString();
        }
    }
}
