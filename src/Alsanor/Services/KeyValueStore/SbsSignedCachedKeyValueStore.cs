/*
 * A cached key-value store whose local cache files go through signed storage. Each storage it
 * creates wraps SbsFileStorage in SbsSignedStorage, using the hashing key given to the
 * constructor.
 */
using Alsanor.Services.Core.Storage;
using Alsanor.Services.KeyValueStore;
using Alsanor.Services.Extensions;
using System.Security.Cryptography;

namespace Alsanor.Services.KeyValueStore
{
	public class SbsSignedCachedKeyValueStore : SbsCachedKeyValueStore
	{
		
		private string _hashingKey;

		public SbsSignedCachedKeyValueStore (SbsKeyValueStore kvs, string applicationDataPath, string hashingKey) : base (kvs, applicationDataPath)
		{
			_hashingKey = hashingKey;
		}

		override protected ISbsStorage CreateStorage(string path)
		{
			return new Alsanor.Services.Core.Storage.SbsSignedStorage(new Alsanor.Services.Core.Storage.SbsFileStorage(path),_hashingKey);
		}

	}
}
