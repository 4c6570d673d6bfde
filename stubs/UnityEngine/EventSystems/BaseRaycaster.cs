// Stand-in for Unity's BaseRaycaster (engine not available here): base of the components that find what a pointer hits.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Base of the components that find which objects lie under a pointer.
	/// </summary>
	public abstract class BaseRaycaster : UIBehaviour
	{
		/// <summary>
		/// Appends the objects under the pointer of <paramref name="eventData"/> to <paramref name="resultAppendList"/>.
		/// </summary>
		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

		/// <summary>
		/// The camera the ray casts go through (none by default).
		/// </summary>
		public virtual Camera eventCamera
		{
			get { return null; }
		}
	}
}
