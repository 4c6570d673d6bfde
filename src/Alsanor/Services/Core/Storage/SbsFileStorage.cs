/*
 * Stores each name as "<root>/<name>.json" with a ".sbsmeta" sidecar, and saves through temporary
 * files guarded by a ".pending" marker. A save creates the marker, writes both .tmp files, removes
 * the marker, and then replaces the final files by delete and move. Load and delete prefer a .tmp
 * file when it exists and no marker is present, which is the case when the temp files were
 * complete but the move had not finished. While the marker exists, the temp files may be partial,
 * so the final files are used. Per-name locking comes from the base class.
 */
using UnityEngine;
using System.IO;
using Alsanor.Services.Extensions;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core.Storage
{
	/// Saves JSON as a text file. Thread-safe by name.
	public class SbsFileStorage : SbsIoLockStorage 
	{
		private const string TMP_DATA_SUFFIX = ".tmp";
		private const string PENDING_SUFFIX = ".pending";
		
		private string _rootFolder;
		
		public SbsFileStorage (string rootFolder)
		{
			_rootFolder = rootFolder;
		}
		
		protected string GetPath (string name)
		{
			return GetPath(name, false);
		}
		
		private string GetPath (string name, bool checkForTmp)
		{
			if (name != null)
			{
				// Root "/data" and name "etags" give "/data/etags.json".
				var path = string.Format ("{0}/{1}.json", _rootFolder, name);
				if(checkForTmp && File.Exists(path + TMP_DATA_SUFFIX) && !File.Exists(path + PENDING_SUFFIX))
				{
					return path + TMP_DATA_SUFFIX;
				}
				return path;
			}
			else
			{
				return null;
			}
		}
		
		protected override void SaveContents(string outputName, string contents, int formatVersion = SbsDataHelper.FORMAT_VERSION_NOT_SET)
		{
			var sbsData = new SbsRichData(contents, formatVersion);
			SaveContents(outputName, sbsData);
		}
		
		protected override void SaveContents(string outputName, SbsRichData data)
		{
			var filePath = GetPath(outputName, false);
			var metaFilePath = filePath + ".sbsmeta";
			
			var tmpFilePath = filePath + TMP_DATA_SUFFIX;
			var metaTmpPath = filePath + ".sbsmeta.tmp";
			var pendingFilePath = filePath + PENDING_SUFFIX;
			
			// The marker exists for as long as the temp files may be incomplete.
			File.Create(pendingFilePath).Close();
			File.WriteAllText( tmpFilePath, data.Data);
			File.WriteAllText( metaTmpPath, data.MetaData.ToString());
			
				// Both temp files are now complete, so from here a reader may use them in place of
				// the final files.
				File.Delete (pendingFilePath);
			
			// File.Move fails when the destination exists, so the old files are removed first.
			File.Delete (filePath);
			File.Delete (metaFilePath);
			File.Move ( tmpFilePath, filePath);
			File.Move ( metaTmpPath, metaFilePath);			
		}
		
		protected override SbsRichData LoadContents ( string inputName )
		{
			SbsRichData sbsData = null;
			string data = null;
			SbsMetaData metaData = null;
			
			// A missing file, whether .tmp or final, yields null rather than throwing.
			var path = GetPath(inputName, true);
			if (!File.Exists(path))
			{
				return null;
			}
			
			data = File.ReadAllText(path);
			
			Assert.That(data != null, "Data should not be null");
			
			// The meta path is built from the plain .json path, and GetMetaPath then decides
			// whether to switch to the temp sidecar.
			var metaPath = GetMetaPath(GetPath(inputName), true);
			if (File.Exists(metaPath))
			{
				var metaDataText = File.ReadAllText(metaPath);
				metaData = SbsMetaData.TryCreateFromString(metaDataText);
			}
			
			if (metaData != null) 
			{
				sbsData = new SbsRichData(data, metaData);
			} 
			else 
			{					
				sbsData = new SbsRichData(data, SbsDataHelper.FORMAT_VERSION_NOT_SET);
			}
			return sbsData;
		}
		
		private string GetMetaPath ( string path, bool checkForTmp)
		{
			string metaPath = path + ".sbsmeta";
			// The marker is checked against the data path, "<name>.json.pending", which is the
			// same file SaveContents creates.
			if(checkForTmp && File.Exists(metaPath + TMP_DATA_SUFFIX) && !File.Exists(path + PENDING_SUFFIX))
			{
				return metaPath + TMP_DATA_SUFFIX;
			}
			return metaPath;
		}
		
		protected override void DeleteContents ( string inputName )
		{
			// Both the preferred and the final variants are deleted; File.Delete does nothing when
			// a file is absent.
			File.Delete(GetPath(inputName, true));
			File.Delete(GetPath(inputName));
			File.Delete(GetMetaPath(GetPath(inputName), true));
			File.Delete(GetMetaPath(GetPath(inputName), false));
		}
		
		protected override void DeleteAllContents ( string pattern )
		{			
			// Only the root folder itself is searched, and the pattern is matched against full
			// file names, so "*.json" leaves the .sbsmeta sidecars in place.
			var files = Directory.GetFiles(GetBasePath(), pattern);
			for (int i = 0, len = files.Length; i < len; i++)
			{
				File.Delete(files[i]);
			}
		}
		
		protected string GetBasePath ( )
		{			
			return string.Format ("{0}/", _rootFolder);
		}
	}
}
