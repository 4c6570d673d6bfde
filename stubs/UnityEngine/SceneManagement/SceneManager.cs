// Stand-in for Unity's UnityEngine.SceneManagement namespace (engine not available here): only the namespace is used (levels load through Application).
namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Placeholder so that the namespace exists; nothing calls it.
	/// </summary>
	public static class SceneManager
	{
	}
}
