/*
 * Parses a JSON envelope holding a data value and a format_version number into SbsRichData, and
 * escapes strings into quoted JSON-style literals. TryCreateFromJson tries two regex layouts in
 * turn, passes the captured data through NormalizeParsedData, and returns null when neither fits.
 * Escaping runs a character-class regex whose matches are looked up in a map built on first use.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Alsanor.Services.Core.Data{
	public static class SbsDataHelper {

		public const int FORMAT_VERSION_NOT_SET = -1;

		/// <summary>
		/// Bell, backspace (\b inside a class), form feed, newline, return, tab, vertical tab,
		/// backslash and double quote.
		/// </summary>
		private const string ms_regexEscapes = @"[\a\b\f\n\r\t\v\\""]";
		static IDictionary<string, string> _stringLiteralConversionMap = null;

		#region Regular expressions
		/// <summary>
		/// Data comes before format_version, with an optional empty Dictionary member; since
		/// Singleline is not set, '.' excludes newlines, so the data value must lie on one line.
		/// Example: {"data":{"a":1},"format_version":2} captures {"a":1} and 2.
		/// </summary>
		static Regex parseJsonRegex = new Regex(@"\A\s*{\s*(?:\""Dictionary\""\s*:\s*{\s*}\s*,\s*)?""data""\s*:(?<data>.*),\s*""format_version""\s*:\s*(?<format_version>\d*)\s*(?:\""Dictionary\""\s*:\s*{\s*}\s*,\s*)?}\s*\Z");
		/// <summary>
		/// Same envelope with format_version first, which puts it in group 1 and data in group 2.
		/// </summary>
		static Regex parseJsonReverseRegex = new Regex(@"\A\s*{\s*(?:\""Dictionary\""\s*:\s*{\s*}\s*,\s*)?""format_version""\s*:(?<format_version>\d*),\s*""data""\s*:\s*(?<data>.*)\s*(?:\""Dictionary\""\s*:\s*{\s*}\s*,\s*)?}\s*\Z");
		static Regex doubleQuoteBeginning = new Regex(@"\A\s*""");
		static Regex doubleQuoteEnd = new Regex(@"""\s*\Z");
		#endregion

		public static ISbsData TryCreateFromJson(string json){
			ISbsData sbsData = null;

			string data = null;
			int formatVersion = FORMAT_VERSION_NOT_SET;

			var matches = parseJsonRegex.Matches(json);
			if(matches.Count == 1 && matches[0].Groups.Count == 3){
				data = NormalizeParsedData(matches[0].Groups[1].Value);
				// If the version digits are empty, TryParse fails and sets formatVersion to 0, not
				// FORMAT_VERSION_NOT_SET.
				int.TryParse(matches[0].Groups[2].Value, out formatVersion);
			}
			else{
				matches = parseJsonReverseRegex.Matches(json);
				if(matches.Count == 1 && matches[0].Groups.Count == 3){
					data = NormalizeParsedData(matches[0].Groups[2].Value);
					int.TryParse(matches[0].Groups[1].Value, out formatVersion);
				}
			}
	
			if(data != null){
				sbsData = new SbsRichData(data, formatVersion);
			}
			
			return sbsData;
		}

		/// <summary>
		/// A string value is unescaped, then loses one quote at each end. Example: a string value
		/// "x\"y" becomes x"y, while an object value {"a":"x\"y"} passes through unchanged.
		/// </summary>
		public static string NormalizeParsedData(string data){
			if(!doubleQuoteBeginning.IsMatch(data)){
				return data;
			}
			// Unescaping comes first, so sequences such as \" inside the value become plain quotes
			// before the outer quotes are stripped.
			string normalizedData = Regex.Unescape(data);
			normalizedData = doubleQuoteBeginning.Replace(normalizedData, string.Empty);
			normalizedData = doubleQuoteEnd.Replace(normalizedData, string.Empty);
			return normalizedData;
		}

		/// <summary>
		/// Example: the input a"b becomes "a\"b", surrounding quotes included.
		/// </summary>
		public static string ConvertStringToLiteral(string input){
			return string.Format("\"{0}\"", StringLiteral(input));
		}

		#region StringLiteral

		/// <summary>
		/// Converts a string to a string literal by escaping some reserved characters.
		/// </summary>
		/// <returns>The escaped string.</returns>
		/// <param name="i_string">The string to escape.</param>
		public static string StringLiteral(string i_string) {
			return Regex.Replace(i_string, ms_regexEscapes, MatchStringLiteral);
		}

		/// <summary>
		/// Custom match evaluator, used internally by StringLiteral.
		/// </summary>
		/// <returns>The string literal.</returns>
		/// <param name="m">The match.</param>
		static string MatchStringLiteral(Match m) {
			// Each match is a single character from ms_regexEscapes; anything the map lacks comes
			// back unchanged.
			var capture = m.ToString();
			if(StringLiteralConversionMap.ContainsKey(capture)) {
				return StringLiteralConversionMap[capture];
			}
			return capture;
		}

		static IDictionary<string,string> StringLiteralConversionMap {
			get{
				if(_stringLiteralConversionMap == null) {
					CreateStringLiteralConversionMap();

				}
				return _stringLiteralConversionMap;
			}
		}

		/// <summary>
		/// Maps each escapable character to its backslash-escape text.
		/// </summary>
		static void CreateStringLiteralConversionMap(){
			_stringLiteralConversionMap = new Dictionary<string, string>();
			_stringLiteralConversionMap.Add("\a", "\\a");
			_stringLiteralConversionMap.Add("\b", "\\b");
			_stringLiteralConversionMap.Add("\f", "\\f");
			_stringLiteralConversionMap.Add("\n", "\\n");
			_stringLiteralConversionMap.Add("\r", "\\r");
			_stringLiteralConversionMap.Add("\t", "\\t");
			_stringLiteralConversionMap.Add("\v", "\\v");
			_stringLiteralConversionMap.Add("\\", "\\\\");
			_stringLiteralConversionMap.Add("\0", "\\0");
			_stringLiteralConversionMap.Add("\"", "\\\"");
		}
		#endregion
	}
}
