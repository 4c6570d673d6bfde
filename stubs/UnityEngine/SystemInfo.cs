// Stand-in for Unity's SystemInfo (engine not available here): fixed answers of an Android device.
namespace UnityEngine
{
	/// <summary>
	/// Facts about the device; fixed answers of the Android device the game runs on.
	/// </summary>
	public static class SystemInfo
	{
		public static string operatingSystem
		{
			get { return "Android OS 5.0 / API-21"; }
		}

		public static string deviceName
		{
			get { return "HiddenGame stand-in device"; }
		}
	}
}
