/*
 * Holds a Facebook id, a user id and the key-value store data that goes with them.
 */
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.KeyValueStore {
	public class SbsKeyValueStoreFbData {
		public string fb_id;
		public string user_id;
		public SbsKeyValueStoreData data;
	}
}
