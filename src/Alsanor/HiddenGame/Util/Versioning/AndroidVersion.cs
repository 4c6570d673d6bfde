using UnityEngine;

namespace Alsanor.HiddenGame.Util.Versioning
{
	/// <summary>
	/// The Android version code of the build, bundled as the text asset Resources/android_version
	/// (a whole number, e.g. "42").
	/// </summary>
	public class AndroidVersion
	{
		/// <summary>
		/// Resources path of the bundled version code.
		/// </summary>
		public const string RESOURCES_PATH = "android_version";

		public int versionCode;

		/// <summary>
		/// Reads the bundled version code; 0 when the file is missing.
		/// </summary>
		public static AndroidVersion LoadFromResources()
		{
			var androidVersion = new AndroidVersion();
			TextAsset asset = Resources.Load<TextAsset>(RESOURCES_PATH);
			if (asset != null)
			{
				androidVersion.versionCode = int.Parse(asset.text.Trim());
			}
			return androidVersion;
		}
	}
}
