/*
 * Read-only storage over Unity's Resources folder. Load looks up a TextAsset at ResourceFolder
 * plus name, along with an optional ".sbsmeta" companion asset that supplies the metadata. Every
 * save and delete throws InvalidOperationException, and per-name locking comes from the base
 * class.
 */
using System;
using UnityEngine;

using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core.Storage
{
	/// Loads JSON assets from the Assets/Resources folder
	public class SbsBundleAssetsStorage : SbsIoLockStorage
	{
		
		public SbsBundleAssetsStorage (string resourceFolder)
		{
			ResourceFolder = resourceFolder;
		}
		
		public string ResourceFolder { get; private set; }
		
		protected string GetPath ( string name )
		{
			// Plain concatenation, so the folder must end with "/": "Config/" and "shop" give
			// "Config/shop".
			return ResourceFolder + name;
		}
		
		protected override SbsRichData LoadContents ( string name )
		{
			SbsRichData sbsData = null;
			SbsMetaData sbsMeta = null;
			
			var path = GetPath(name);
			var asset = Resources.Load<TextAsset>(path);
			if (asset != null)
			{
				string data = asset.text;
				
				TextAsset metaAsset = Resources.Load<TextAsset>(path + ".sbsmeta");
				if (metaAsset != null)
				{
					sbsMeta = SbsMetaData.TryCreateFromString(metaAsset.text);
				} 
				
				// With no meta asset, or meta text that yields null, the data falls back to
				// FORMAT_VERSION_NOT_SET.
				if (sbsMeta != null) 
				{
					sbsData = new SbsRichData(data, sbsMeta);
				} 
				else 
				{					
					sbsData = new SbsRichData(data, SbsDataHelper.FORMAT_VERSION_NOT_SET);
				}
			}
			
			// Null when no asset exists at the path.
			return sbsData;
		}
		
		protected override void SaveContents ( string outputName, string contents, int formatVersion = SbsDataHelper.FORMAT_VERSION_NOT_SET )
		{
			throw new InvalidOperationException("Cannot save assets into the Assets/Resources folder");
		}
		
		protected override void SaveContents ( string outputName, SbsRichData data )
		{
			throw new InvalidOperationException("Cannot save assets into the Assets/Resources folder");
		}
		
		protected override void DeleteContents ( string inputName )
		{
			throw new InvalidOperationException("Cannot delete assets from the Assets/Resources folder");
		}
		
		protected override void DeleteAllContents ( string pattern )
		{
			throw new InvalidOperationException("Cannot delete assets from the Assets/Resources folder");
		}
	}
}
