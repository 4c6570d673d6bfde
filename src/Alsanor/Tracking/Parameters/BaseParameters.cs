using System.Collections.Generic;

namespace Alsanor.Tracking.Parameters
{
	/// <summary>
	/// The parameters every tracking call carries: device model, build and bundle version, ad ids,
	/// the SBS user id and the client time (seconds since 1970).
	/// </summary>
	public class BaseParameters : IParameterProvider
	{
		public void AddParameters(Dictionary<string, object> data)
		{
			data["dev"] = DeviceType.type;
			data["bv"] = BuildVersion.version;
			data["bdv"] = BundleVersion.version;
			data["gaid"] = GoogleAdId.adId;
			data["aaid"] = AppleAdId.adId;
			data["sbsuid"] = Tracking.sbsUserId;
			data["ts"] = Alsanor.Threadsafe.Time.EpochTime();
		}
	}
}
