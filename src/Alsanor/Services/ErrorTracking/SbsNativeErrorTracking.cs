/*
 * Forwards calls to a Java error-tracking class on Android. Each static method calls the static
 * Java method of the same name through AndroidJavaClass, passing its arguments in order. The Java
 * class handle is created on first use and cached in a static field.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Alsanor.Services.ErrorTracking
{
    public class SbsNativeErrorTracking
    {
        static AndroidJavaClass _errorTrackingAndroid = null;
        static AndroidJavaClass errorTrackingAndroid
        {
            get
            {
                // Created lazily, so no Java class lookup happens until the first call that needs
                // it.
                if (_errorTrackingAndroid == null) _errorTrackingAndroid = new AndroidJavaClass("com.alsanor.sbs.error.tracking.android.SBSErrorTracking");
                return _errorTrackingAndroid;
            }
        }

        #region ERROR TRACKING (ANDROID NATIVE)

        public static void InitErrorTracking(string gameId, string userId)
        {
            // The current Unity activity is passed first, followed by the game id and the value
            // SbsErrorTracking supplies as userId, which is its tracking id.
            AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            errorTrackingAndroid.CallStatic("InitErrorTracking", new object[] {jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"), gameId, userId});
        }

        public static void SetSBSDeviceId(string deviceId)
        {
            errorTrackingAndroid.CallStatic("SetSBSDeviceId", new object[] { deviceId });
        }

        public static void SetSBSUserId(string sbsUserId)
        {
            errorTrackingAndroid.CallStatic("SetSBSUserId", new object[] { sbsUserId });
        }

        public static void NotifyError(string errorClass, string errorMessage, string stackTrace, string metaData, bool inBackground, int severity)
        {
            // Severity arrives as the enum's int value: 1 Fatal, 2 Error, 3 Warning.
            errorTrackingAndroid.CallStatic("NotifyError", new object[] { errorClass, errorMessage, stackTrace, metaData, inBackground, severity });
        }

        public static void SetBreadcrumbBufferSize(int size)
        {
            errorTrackingAndroid.CallStatic("SetBreadcrumbBufferSize", new object[] { size });
        }
		
        public static void AddBreadcrumb(string text)
        {
			errorTrackingAndroid.CallStatic("AddBreadcrumb", new object[] {text});
        }

        public static void Print(string text)
        {
            errorTrackingAndroid.CallStatic("Print", new object[] { text });
        }

        #endregion
    }
}
