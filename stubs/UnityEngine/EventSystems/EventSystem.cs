// Stand-in for Unity's EventSystem (engine not available here): the current event system, asking every raycaster what lies under a pointer.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Sends UI events. Here it only answers ray casts by asking every active raycaster.
	/// </summary>
	public class EventSystem : UIBehaviour
	{
		/// <summary>
		/// The event system last enabled.
		/// </summary>
		public static EventSystem current { get; set; }

		/// <summary>
		/// Appends the hits of all active, enabled raycasters, nearest first.
		/// </summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (BaseRaycaster raycaster in FindObjectsOfType<BaseRaycaster>())
			{
				if (raycaster.enabled)
				{
					raycaster.Raycast(eventData, raycastResults);
				}
			}
			raycastResults.Sort((a, b) => a.distance.CompareTo(b.distance));
		}

		/// <summary>
		/// Unity message: becomes the current event system.
		/// </summary>
		private void OnEnable()
		{
			current = this;
		}

		/// <summary>
		/// Unity message: stops being the current event system.
		/// </summary>
		private void OnDisable()
		{
			if (current == this)
			{
				current = null;
			}
		}
	}
}
