using System;
using UnityEngine;

namespace Alsanor.HiddenGame.Util.Versioning
{
	/// <summary>
	/// An app version "major.minor.patch". The app's own version is bundled as the text asset
	/// Resources/version (e.g. "1.4.2"); the force_update config deserializes into the same fields
	/// ({"major":1,"minor":4,"patch":2}).
	/// </summary>
	public class Version
	{
		/// <summary>
		/// Resources path of the bundled version text.
		/// </summary>
		public const string RESOURCES_PATH = "version";

		public int major;
		public int minor;
		public int patch;

		public Version()
		{
		}

		public Version(int major, int minor, int patch)
		{
			this.major = major;
			this.minor = minor;
			this.patch = patch;
		}

		/// <summary>
		/// One number that orders versions, as the manifest's min-app-version and the force-update
		/// check compare them: 1.4.2 is 10402 (minor and patch below 100).
		/// </summary>
		public int VersionAsNumber
		{
			get { return major * 10000 + minor * 100 + patch; }
		}

		/// <summary>
		/// The app's bundled version, read from the file rather than the app info, so it works
		/// before any client is set up.
		/// </summary>
		public static Version Load()
		{
			TextAsset asset = Resources.Load<TextAsset>(RESOURCES_PATH);
			if (asset == null)
			{
				AlsanorDebug.LogError("Bundled version not found: Resources/" + RESOURCES_PATH);
				return new Version();
			}
			return Parse(asset.text);
		}

		/// <summary>
		/// Parses "major.minor.patch"; missing parts are 0, so "2" is 2.0.0.
		/// </summary>
		public static Version Parse(string text)
		{
			string[] parts = text.Trim().Split('.');
			var version = new Version();
			version.major = parts.Length > 0 ? int.Parse(parts[0]) : 0;
			version.minor = parts.Length > 1 ? int.Parse(parts[1]) : 0;
			version.patch = parts.Length > 2 ? int.Parse(parts[2]) : 0;
			return version;
		}

		public override string ToString()
		{
			return string.Format("{0}.{1}.{2}", major, minor, patch);
		}
	}
}
