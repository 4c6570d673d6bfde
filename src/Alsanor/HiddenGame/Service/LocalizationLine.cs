/*
 * Holds one localization row: a key that is lower-cased and trimmed when set, and one text field
 * per language column.
 */
namespace Alsanor.HiddenGame.Service
{
	public class LocalizationLine {
		string _key;
		public string key
		{
			set {
				_key = value != null ? value.ToLower().Trim() : value;
			}
			get {
				return _key;
			}
		}
		public string en;
		public string de;
		public string fr;
		public string it;
		public string es;
		public string pt;
		public string tr;
		public string nl;
		public string pl;
		public string no;
		public string sv;
		public string da;
		public string jpn;
		public string ru;
		public string zhcn;
		public string zhtw;
	}
}
