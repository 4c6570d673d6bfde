// Stand-in for Unity UI's ScrollRect (engine not available here): plain scroll position data.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// A scrollable area: its content and scroll position (0..1 on each axis); nothing scrolls here.
	/// </summary>
	public class ScrollRect : UIBehaviour
	{
		private Vector2 _normalizedPosition;

		public RectTransform content { get; set; }

		public Vector2 normalizedPosition
		{
			get { return _normalizedPosition; }
			set { _normalizedPosition = value; }
		}

		public float horizontalNormalizedPosition
		{
			get { return _normalizedPosition.x; }
			set { _normalizedPosition.x = value; }
		}
	}
}
