using LitJson;

namespace Alsanor.Services.Core.Data
{
	/// <summary>
	/// What is kept beside a stored record (the ".sbsmeta" file): its format version and, for
	/// signed storage, its signature. ToString gives the text that TryCreateFromString reads back.
	/// </summary>
	public class SbsMetaData
	{
		private const string FORMAT_VERSION = "format_version";
		private const string SIGNATURE = "signature";

		public SbsMetaData(int formatVersion)
		{
			FormatVersion = formatVersion;
		}

		public int FormatVersion { get; set; }

		/// <summary>
		/// Null for unsigned records.
		/// </summary>
		public string Signature { get; set; }

		/// <summary>
		/// Returns null when the text is not a meta record, so callers can fall back to an unknown
		/// format version.
		/// </summary>
		public static SbsMetaData TryCreateFromString(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			try
			{
				JsonData json = JsonMapper.ToObject(text);
				if (!json.IsObject || !json.ContainsKey(FORMAT_VERSION))
				{
					return null;
				}
				var metaData = new SbsMetaData((int)json[FORMAT_VERSION]);
				if (json.ContainsKey(SIGNATURE) && json[SIGNATURE].GetJsonType() == JsonType.String)
				{
					metaData.Signature = (string)json[SIGNATURE];
				}
				return metaData;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		public override string ToString()
		{
			var json = new JsonData();
			json[FORMAT_VERSION] = new JsonData(FormatVersion);
			if (Signature != null)
			{
				json[SIGNATURE] = new JsonData(Signature);
			}
			return json.ToJson();
		}
	}
}
