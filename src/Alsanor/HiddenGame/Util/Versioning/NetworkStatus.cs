using UnityEngine;

namespace Alsanor.HiddenGame.Util.Versioning
{
	/// <summary>
	/// The device's current network connection, from the engine's reachability.
	/// </summary>
	public static class NetworkStatus
	{
		public static Reachability.Status status
		{
			get
			{
				switch (Application.internetReachability)
				{
					case NetworkReachability.ReachableViaLocalAreaNetwork:
						return Reachability.Status.WIFI;
					case NetworkReachability.ReachableViaCarrierDataNetwork:
						return Reachability.Status.Mobile;
					default:
						return Reachability.Status.NotReachable;
				}
			}
		}
	}
}
