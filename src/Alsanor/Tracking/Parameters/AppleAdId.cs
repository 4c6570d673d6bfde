using UnityEngine;

#if UNITY_IOS


#endif

namespace Alsanor.Tracking.Parameters
{
    public class AppleAdId
    {
        private static string _id;

        public static string adId
        {
            get
            {
                if (_id == null)
                {
                    _id = GetValueNative();
                }
                return _id;
            }
        }

        private static string GetValueNative()
        {
            return string.Empty;
        }
    }
}
