/*
 * Implements the public storage operations once for all storage types. Each call checks its
 * arguments with Assert.That, takes a lock object for the name from a static dictionary, and then
 * calls the subclass's matching Contents method while holding that lock. Because the dictionary is
 * static, every instance and every subclass using the same name shares one lock.
 */
using UnityEngine;
using Alsanor.Services.Extensions;
using Alsanor.Services.Core.Data;
using Alsanor.Threadsafe;

namespace Alsanor.Services.Core.Storage
{
	public abstract class SbsIoLockStorage : ISbsStorage
	{
		/// <summary>
		/// Lock objects are added per distinct name and are never removed.
		/// </summary>
		private static readonly ConcurrentDictionary<string, object> ioLocks =
			new ConcurrentDictionary<string, object>();		
		
		public void Save ( string name, SbsRichData data )
		{
			Assert.That(!string.IsNullOrEmpty(name), "Provided null or empty string as file name");
			Assert.That(data != null, "Provided null SbsData object");
			Assert.That(data.Data != null, "Provided null Data in SbsData object");
			
			lock(GetLock(name))
			{
				SaveContents(name, data);
			}
		}
		
		public void Save(string name, string contents, int formatVersion = SbsDataHelper.FORMAT_VERSION_NOT_SET)
		{
			Assert.That(!string.IsNullOrEmpty(name), "Provided null or empty string as file name");
			Assert.That(contents != null, "Provided null content object");
			
			lock(GetLock(name))
			{
				SaveContents(name, contents, formatVersion);
			}
		}
		
		public SbsRichData Load(string name)
		{
			Assert.That(!string.IsNullOrEmpty(name), "Provided null or empty string as file name");
			
			lock(GetLock(name))
			{
				return LoadContents(name);
			}
		}
		
		public void Delete(string name)
		{
			Assert.That(!string.IsNullOrEmpty(name), "Provided null or empty string as file name");
			
			// This guards the case where the assert above does not stop a null name.
			if (name != null)
			{
				lock(GetLock(name))
				{				
					DeleteContents(name);
				}
			}
		}
		
		public void DeleteAll(string pattern)
		{
			// The lock is keyed by the pattern text itself, so it only serializes against calls
			// that use the same string, not against saves to names that the pattern matches.
			lock(GetLock(pattern))
			{	
				DeleteAllContents(pattern);
			}
		}
		
		private object GetLock(string name)
		{
			return ioLocks.GetOrCreate(name);
		}
		
		/// <summary>
		/// Subclasses implement these and always run with the name's lock already held.
		/// </summary>
		protected abstract void SaveContents(string name, SbsRichData data);
		protected abstract void SaveContents(string name, string content, int formatVersion = SbsDataHelper.FORMAT_VERSION_NOT_SET);
		protected abstract SbsRichData LoadContents(string name);
		protected abstract void DeleteContents(string name);
		protected abstract void DeleteAllContents(string pattern);
	}
}
