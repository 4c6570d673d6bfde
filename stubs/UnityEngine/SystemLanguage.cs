// Stand-in for Unity's SystemLanguage (engine not available here): the device languages the game knows.
namespace UnityEngine
{
	/// <summary>
	/// Device language; Application.systemLanguage reports English here.
	/// </summary>
	public enum SystemLanguage
	{
		ChineseSimplified,
		ChineseTraditional,
		Danish,
		Dutch,
		English,
		French,
		German,
		Italian,
		Japanese,
		Norwegian,
		Polish,
		Portuguese,
		Russian,
		Spanish,
		Swedish,
		Turkish,
		Unknown
	}
}
