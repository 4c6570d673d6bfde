// Stand-in for Unity's UIBehaviour (engine not available here): base of the UI components.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Base of the UI and event system components.
	/// </summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}
