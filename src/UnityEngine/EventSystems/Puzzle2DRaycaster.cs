/*
 * A raycaster for objects with 2D colliders. It casts the camera ray through the pointer into
 * Physics2D and stores the first hit's point and normal on the event data. Piece drags read that
 * point as worldPosition. One result is added per hit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.EventSystems
{
	[AddComponentMenu("Event/Puzzle 2D Raycaster")]
	[RequireComponent(typeof(Camera))]
	public class Puzzle2DRaycaster : PhysicsRaycaster
	{
		public override void Raycast (PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			if ( eventCamera == null )
				return;

			// The ray length is the camera's far clip distance minus its near clip distance.
			var hits = Physics2D.GetRayIntersectionAll (eventCamera.ScreenPointToRay((Vector3)eventData.position), eventCamera.farClipPlane - eventCamera.nearClipPlane, finalEventMask);
			if ( hits.Length == 0 )
				return;

            // Uses the first hit in the order GetRayIntersectionAll returns them.
            eventData.worldPosition = (Vector3)hits[0].point;
            eventData.worldNormal = (Vector3)hits[0].normal;

			for (int index = 0, length = hits.Length; index < length; index++)
			{
			    // Distance is the negated sorting order, so a sprite at 1005 gets -1005, which is
			    // smaller than -1003 for a sprite at 1003. Higher sorting orders therefore count
			    // as nearer.
			    var result = new RaycastResult
			    {
			        gameObject = hits[index].collider.gameObject,
			        module = this,
			        distance = -hits[index].transform.renderer.sortingOrder,
			        index = resultAppendList.Count
			    };

			    resultAppendList.Add(result);
			}
		}
	}
}
