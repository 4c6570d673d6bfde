/*
 * Reads android.os.Build.MODEL once through JNI and keeps it for later reads of type; if MODEL is
 * null, the lookup runs again on each read.
 */
using UnityEngine;

namespace Alsanor.Tracking.Parameters
{
    public static class DeviceType
    {
        private static string _type;

        public static string type
        {

            get
            {
                if (_type == null)
                {
                    _type = GetNativeType();
                }

                return _type;
            }
        }

        private static string GetNativeType()
        {
            AndroidJavaClass build = new AndroidJavaClass("android.os.Build");
            return build.GetStatic<string>("MODEL");
        }
    }
}
