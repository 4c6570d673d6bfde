/*
 * Holds the Google advertising id; it stays null until some other code assigns it.
 */
using UnityEngine;

namespace Alsanor.Tracking.Parameters
{
    public class GoogleAdId
    {
        public static string adId { get; set; }
    }
}
