// Stand-in for Unity's Collider2D (engine not available here): there is no physics, only the enabled flag.
namespace UnityEngine
{
	/// <summary>
	/// Base of 2D colliders; no physics runs here.
	/// </summary>
	public class Collider2D : Behaviour
	{
	}
}
