// Stand-in for Unity's RuntimePlatform (engine not available here): the platforms the game tells apart.
namespace UnityEngine
{
	/// <summary>
	/// Platforms; Application.platform is always Android here.
	/// </summary>
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}
}
