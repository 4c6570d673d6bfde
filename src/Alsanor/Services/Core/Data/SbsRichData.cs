/*
 * Holds a data string alongside SbsMetaData; FormatVersion and Signature read and write through
 * MetaData, so MetaData must be non-null before either is used. The second constructor builds that
 * metadata from a version, defaulting to FORMAT_VERSION_NOT_SET.
 */
namespace Alsanor.Services.Core.Data{
	public class SbsRichData : ISbsData {

		public string Data { get; set; }
		public int FormatVersion { 
			get { return MetaData.FormatVersion; }
			set { MetaData.FormatVersion = value; }
		}
		public string Signature { 
			get { return MetaData.Signature; }
			set { MetaData.Signature = value; }
		}
		public SbsMetaData MetaData { get; set; }
		
		public SbsRichData(string data, SbsMetaData metaData){
			this.Data = data;
			this.MetaData = metaData;
		}
		
		public SbsRichData(string data, int formatVersion = SbsDataHelper.FORMAT_VERSION_NOT_SET){
			this.Data = data;
			this.MetaData = new SbsMetaData(formatVersion);
		}
		
		public override string ToString(){
			// format_version is written first, the order parseJsonReverseRegex in SbsDataHelper
			// reads.
			return string.Format("{{\n    \"format_version\":{0},\n    \"data\":{1}\n}}", FormatVersion, Data);
		}
	}
}
