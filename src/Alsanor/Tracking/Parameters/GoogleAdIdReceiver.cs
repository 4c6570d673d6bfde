using UnityEngine;

namespace Alsanor.Tracking.Parameters
{
	/// <summary>
	/// The object the device sends the Google advertising id to. No device calls it here, so
	/// GoogleAdId.adId stays unset.
	/// </summary>
	public class GoogleAdIdReceiver : MonoBehaviour
	{
	}
}
