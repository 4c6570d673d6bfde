// Stand-in for Unity's NetworkReachability (engine not available here): how the device reaches the internet.
namespace UnityEngine
{
	/// <summary>
	/// Network state; Application.internetReachability reports a local area network here.
	/// </summary>
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}
}
