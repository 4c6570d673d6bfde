using UnityEngine;

/// <summary>
/// Language codes as the localization tables and the tracking use them.
/// </summary>
public static class SystemLanguageExtensions
{
	/// <summary>
	/// The code of a language: the name of its column in LocalizationLine ("en", "de", …, "jpn",
	/// "zhcn", "zhtw"). Languages without a column give "en".
	/// </summary>
	public static string ToIsoCode(this SystemLanguage language)
	{
		switch (language)
		{
			case SystemLanguage.German: return "de";
			case SystemLanguage.French: return "fr";
			case SystemLanguage.Italian: return "it";
			case SystemLanguage.Spanish: return "es";
			case SystemLanguage.Portuguese: return "pt";
			case SystemLanguage.Turkish: return "tr";
			case SystemLanguage.Dutch: return "nl";
			case SystemLanguage.Polish: return "pl";
			case SystemLanguage.Norwegian: return "no";
			case SystemLanguage.Swedish: return "sv";
			case SystemLanguage.Danish: return "da";
			case SystemLanguage.Japanese: return "jpn";
			case SystemLanguage.Russian: return "ru";
			case SystemLanguage.ChineseSimplified: return "zhcn";
			case SystemLanguage.ChineseTraditional: return "zhtw";
			default: return "en";
		}
	}
}
