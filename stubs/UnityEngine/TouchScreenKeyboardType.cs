// Stand-in for Unity's TouchScreenKeyboardType (engine not available here).
namespace UnityEngine
{
	/// <summary>
	/// Layout of the on-screen keyboard.
	/// </summary>
	public enum TouchScreenKeyboardType
	{
		Default = 0,
		NumberPad = 4
	}
}
