using UnityEngine;

namespace Alsanor.HiddenGame.Util
{
	/// <summary>
	/// The languages the game is translated into: one per language column of the localization
	/// tables (see LocalizationLine).
	/// </summary>
	public static class SupportedLanguages
	{
		public static readonly SystemLanguage[] languages = new SystemLanguage[]
		{
			SystemLanguage.English,
			SystemLanguage.German,
			SystemLanguage.French,
			SystemLanguage.Italian,
			SystemLanguage.Spanish,
			SystemLanguage.Portuguese,
			SystemLanguage.Turkish,
			SystemLanguage.Dutch,
			SystemLanguage.Polish,
			SystemLanguage.Norwegian,
			SystemLanguage.Swedish,
			SystemLanguage.Danish,
			SystemLanguage.Japanese,
			SystemLanguage.Russian,
			SystemLanguage.ChineseSimplified,
			SystemLanguage.ChineseTraditional
		};
	}
}
