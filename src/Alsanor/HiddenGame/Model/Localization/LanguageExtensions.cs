using UnityEngine;

namespace Alsanor.HiddenGame
{
	public static class LanguageExtensions
	{
		/// <summary>
		/// The game's id of a language, as the localization files and columns name it (en, de, fr,
		/// it, es, pt, tr, nl, pl, no, sv, da, jpn, ru, zhcn, zhtw); other languages give their
		/// name in lower case.
		/// </summary>
		public static string ToIsoCode(this SystemLanguage language)
		{
			switch (language)
			{
				case SystemLanguage.English: return "en";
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
				default: return language.ToString().ToLowerInvariant();
			}
		}
	}
}
