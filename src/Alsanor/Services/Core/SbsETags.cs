/*
 * Caches ETags by request path in memory and persists the whole map as one JSON record under
 * STORAGE_NAME. Set and remove calls change only memory until Save is called. Load replaces the
 * map completely; when nothing is stored, it resets to an empty map and saves that.
 */
using System.Collections.Generic;
using Alsanor.Services.Core.Storage;
using Alsanor.Services.Extensions;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core
{
	public class SbsEtags
	{
		public const string STORAGE_NAME = "Alsanor.Services.ETags";
		
		private Dictionary<string, string> _eTags = new Dictionary<string, string>();
		private ISbsStorage _storage;
		
		public SbsEtags ( ISbsStorage storage)
		{
			Assert.That(storage != null, "SbsEtags constructor - storage cannot be null");
			
			_storage = storage;
		}
		
		public string GetEtagForPath ( string path )
		{
			// An unknown path yields null, which the adapters treat as having no ETag.
			return _eTags.ContainsKey(path) ? _eTags[path] : null;
		}
		
		public void SetEtagForPath ( string path, string eTag )
		{
			_eTags[path] = eTag;
		}
		
		public void RemoveEtag ( string path )
		{
			if (_eTags.ContainsKey(path))
			{
				_eTags.Remove(path);
			}
		}
		
		public void Save ( )
		{
			_storage.Save(STORAGE_NAME, Json.Serialize(_eTags));
		}
		
		public void Load ( )
		{
			SbsRichData sbsData = _storage.Load(STORAGE_NAME);
			if (sbsData != null)
			{
				// The loaded map replaces the in-memory one rather than merging with it, so
				// unsaved entries are lost.
				_eTags = Json.Deserialize<Dictionary<string, string>>(sbsData.Data);
			}
			else
			{
				Clear();
			}
		}
	
		
		public void Delete ( )
		{
			_storage.Delete(STORAGE_NAME);
			// Clear saves the empty map, so a stored record exists again right after Delete.
			Clear();
		}
		
		private void Clear ( )
		{
			_eTags = new Dictionary<string, string>();
			Save();
		}
	}
}
