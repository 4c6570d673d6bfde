using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using Alsanor.Services.Core.Data;
using UnityEngine;

namespace Alsanor.HiddenGame.Service.CDNService
{
	/// <summary>
	/// A Manifest for a specific sbs environment. Maps path strings to versioned entries.
	/// </summary>
	public class Manifest : Dictionary<String, List<VersionEntry>>
	{
        /// <summary>
        /// Excluded from JSON in both directions so the dictionary keys hold only file entries.
        /// </summary>
        [JsonIgnore(JsonIgnoreWhen.Serializing|JsonIgnoreWhen.Deserializing)]
        public string path;

		/// <summary>
		/// Gets the remote URL of a file under this given path.
		/// </summary>
		/// <returns>The remote URL for the latest available version of the file.</returns>
		/// <param name="path">Path to the file.</param>
		/// <param name="appVersion">Latest locally installed app version.</param>
		public String GetRemoteUrl(String path, int appVersion)
		{
			var entry = GetLatestFittingEntry(path, appVersion);
			return entry != null ? entry.url : null;
		}

		/// <summary>
		/// Gets a list of all available remote paths in this manifest.
		/// </summary>
		/// <param name="appVersion"></param>
		/// <returns></returns>
		public IEnumerable<String> GetAvailableFiles(int appVersion)
		{
			// Lazily evaluated, so each enumeration repeats the version lookup.
			return Keys.Where((file) => GetLatestFittingEntry(file, appVersion) != null);
		}


		public Dictionary<string, string> GetAvailableFilesToRemoteUrls(int appVersion)
		{
			var fileToRemoteUrlDictionary = new Dictionary<string, string>();

			foreach (string file in Keys)
			{
				var entry = GetLatestFittingEntry(file, appVersion);
				if (entry != null)
				{
					fileToRemoteUrlDictionary[file] = entry.url;
				}
			}
			return fileToRemoteUrlDictionary;
		}
		/// <summary>
		/// Gets a list of urls of files compatible with this app version.
		/// </summary>
		/// <param name="appVersion">App version.</param>
		/// <returns>A list of urls.</returns>
		public IEnumerable<string> GetRemoteUrls(int appVersion)
		{
			// Paths with no entry allowed for this version give null and are filtered out.
			return Keys.Select((file) => GetRemoteUrl(file, appVersion)).Where((url) => url != null);
		}

		/// <summary>
		/// Returns the latest file compatible with this app version.
		/// </summary>
		/// <param name="path">Path.</param>
		/// <param name="appVersion">App version</param>
		public VersionEntry GetLatestFittingEntry(String path, int appVersion)
		{
			if (ContainsKey(path))
			{
				VersionEntry entry = null;
				foreach (VersionEntry current in this[path])
				{
					if (current.MinAppVersion <= appVersion)
					{
						if (entry == null)
						{
							entry = current;
						}
						else
						if (entry.MinAppVersion < current.MinAppVersion ||
						    (entry.MinAppVersion == current.MinAppVersion && entry.fileVersion < current.fileVersion))
						{
							entry = current;
						}
					}
				}
				return entry;
			}

			AlsanorDebug.LogWarning("couldn't find " + path + " in the manifest");
			return null;
		}
	}

}
