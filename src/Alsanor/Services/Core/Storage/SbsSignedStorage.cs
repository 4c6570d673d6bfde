using System;
using System.Security.Cryptography;
using System.Text;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Exceptions;

namespace Alsanor.Services.Core.Storage
{
	/// <summary>
	/// Wraps another storage and signs every record it saves: the signature, kept in the record's
	/// meta data, is the base64 HMAC-SHA256 keyed with the hashing key over the name, the format
	/// version and the data. Load checks it and throws SbsInvalidSignatureException for a record
	/// that is unsigned or was changed. A null hashing key signs with an empty key.
	/// </summary>
	public class SbsSignedStorage : ISbsStorage
	{
		private readonly ISbsStorage _storage;
		private readonly byte[] _key;

		public SbsSignedStorage(ISbsStorage storage, string hashingKey)
		{
			_storage = storage;
			_key = Encoding.UTF8.GetBytes(hashingKey ?? string.Empty);
		}

		/// <summary>
		/// Returns null when nothing is stored under the name.
		/// </summary>
		public SbsRichData Load(string name)
		{
			SbsRichData data = _storage.Load(name);
			if (data == null)
			{
				return null;
			}
			string expected = Sign(name, data.FormatVersion, data.Data);
			if (data.Signature == null || !CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(expected), Encoding.ASCII.GetBytes(data.Signature)))
			{
				throw new SbsInvalidSignatureException();
			}
			return data;
		}

		public void Save(string name, string contents, int format_version = SbsDataHelper.FORMAT_VERSION_NOT_SET)
		{
			Save(name, new SbsRichData(contents, format_version));
		}

		/// <summary>
		/// Saves a signed copy; the given record is not changed.
		/// </summary>
		public void Save(string name, SbsRichData data)
		{
			var metaData = new SbsMetaData(data.FormatVersion);
			metaData.Signature = Sign(name, data.FormatVersion, data.Data);
			_storage.Save(name, new SbsRichData(data.Data, metaData));
		}

		public void Delete(string name)
		{
			_storage.Delete(name);
		}

		public void DeleteAll(string pattern)
		{
			_storage.DeleteAll(pattern);
		}

		private string Sign(string name, int formatVersion, string data)
		{
			string text = name + "\n" + formatVersion + "\n" + (data ?? string.Empty);
			using (var hmac = new HMACSHA256(_key))
			{
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
			}
		}
	}
}
