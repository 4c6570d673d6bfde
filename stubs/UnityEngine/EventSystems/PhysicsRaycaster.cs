// Stand-in for Unity's PhysicsRaycaster (engine not available here): a raycaster through the camera on its object; there is no 3D physics to hit.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Raycaster through the <see cref="Camera"/> on the same object. No 3D physics runs here,
	/// so the base version finds nothing; subclasses cast their own way.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class PhysicsRaycaster : BaseRaycaster
	{
		/// <summary>
		/// The camera on the same object.
		/// </summary>
		public override Camera eventCamera
		{
			get { return GetComponent<Camera>(); }
		}

		/// <summary>
		/// The layers the ray casts may hit: all of them.
		/// </summary>
		public int finalEventMask
		{
			get { return -1; }
		}

		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
		}
	}
}
