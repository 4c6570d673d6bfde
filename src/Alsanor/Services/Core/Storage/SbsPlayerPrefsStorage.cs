/*
 * Test storage that keeps each name as one PlayerPrefs string. Metadata is never stored, so loads
 * always report FORMAT_VERSION_NOT_SET, and deleting by pattern throws NotSupportedException.
 */
using System;
using UnityEngine;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core.Storage
{
	/// Dummy Application persistent Storage used for tests only
	public class SbsPlayerPrefsStorage : SbsIoLockStorage
	{
		public SbsPlayerPrefsStorage ()
		{
		}
		protected override void SaveContents(string name, string contents, int formatVersion = SbsDataHelper.FORMAT_VERSION_NOT_SET)
		{
			// The format version is discarded.
			PlayerPrefs.SetString(name, contents);
		}
		
		protected override void SaveContents(string name, SbsRichData data)
		{
			// Only the text is kept; the metadata on data is dropped.
			PlayerPrefs.SetString(name, data.Data);
		}
		
		protected override SbsRichData LoadContents ( string inputName )
		{
			SbsRichData sbsData = null;
			// A missing key yields null, which matches the other storages.
			if (PlayerPrefs.HasKey(inputName))
			{
				string data = PlayerPrefs.GetString(inputName);
				sbsData =  new SbsRichData(data, SbsDataHelper.FORMAT_VERSION_NOT_SET);
			}
			return sbsData;
		}
		
		protected override void DeleteContents ( string inputName )
		{
			PlayerPrefs.DeleteKey(inputName);
		}
					
		protected override void DeleteAllContents ( string pattern )
		{			
			throw new NotSupportedException("Deleting by pattern is not supported for PlayerPrefs storage");
		}
	}
}
