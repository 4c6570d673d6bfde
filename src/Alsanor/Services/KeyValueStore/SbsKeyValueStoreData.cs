using Alsanor.Services.Core.Data;

namespace Alsanor.Services.KeyValueStore
{
	/// <summary>
	/// One bucket's content as the key-value store holds it: the data (JSON text), its format
	/// version and its signature.
	/// </summary>
	public class SbsKeyValueStoreData : ISbsData
	{
		public string Data { get; set; }
		public int FormatVersion { get; set; }
		public string Signature { get; set; }
	}
}
