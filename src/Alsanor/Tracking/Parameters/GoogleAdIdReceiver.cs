using UnityEngine;

namespace Alsanor.Tracking.Parameters
{
	/// <summary>
	/// Receives the Google advertising id from the device (sent to this object by name) and
	/// stores it in GoogleAdId.
	/// </summary>
	public class GoogleAdIdReceiver : MonoBehaviour
	{
		/// <summary>
		/// Called from the native side with the id; empty means none is available.
		/// </summary>
		public void OnGoogleAdIdReceived(string adId)
		{
			GoogleAdId.adId = string.IsNullOrEmpty(adId) ? null : adId;
		}
	}
}
