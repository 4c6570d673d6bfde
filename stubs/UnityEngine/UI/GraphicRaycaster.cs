// Stand-in for Unity UI's GraphicRaycaster (engine not available here): finds no UI element under a pointer, since nothing is laid out.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Raycaster against the UI elements of a canvas; no layout exists here, so it finds nothing.
	/// </summary>
	public class GraphicRaycaster : BaseRaycaster
	{
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
		}
	}
}
