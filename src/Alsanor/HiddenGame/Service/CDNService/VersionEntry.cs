using System;
using System.Collections.Generic;
using System.IO;

namespace Alsanor.HiddenGame.Service.CDNService
{
	/// <summary>
	/// A version entry corresponding to a specific file version
	/// </summary>
	public class VersionEntry
	{
		private const string MIN_APP_VERSION = "min-app-version";
		//  *Example*
		//  "gfx/achievements.png" : [
		//  {
		//    "metadata": {
		//      "driven-by-w3d": "required",
		//      "v": "0.4"
		//    },
		//    "file-version": 1
		//  }
		//]
		public int fileVersion;
		public string url;
		public Dictionary<string, string> metadata = new Dictionary<string, string>();
		/// <summary>
		/// -1 means not yet computed; MinAppVersion replaces it on first read.
		/// </summary>
		public int _minAppVersion = -1;

		public string Md5
		{
			get {
				var fileName = Path.GetFileNameWithoutExtension(url);
				// Returns the text after the last underscore, excluding the underscore. It
				// returns the whole file name if the file name has no underscore.
				return fileName.Substring(fileName.LastIndexOf("_") + 1);
			}
		}

		public int MinAppVersion
		{
			get {
				if(_minAppVersion == -1)
				{
					if(metadata.ContainsKey(MIN_APP_VERSION))
					{
						// int.Parse throws on a non-numeric value; the result is cached, so later
						// metadata changes are ignored.
						_minAppVersion = int.Parse(metadata[MIN_APP_VERSION]);
					}
					else
					{
						// Entries without the key count as usable by every app version.
						_minAppVersion = 0;
					}
				}
				return _minAppVersion;
			}
		}
	}
}
