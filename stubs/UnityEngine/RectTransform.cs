// Stand-in for Unity's RectTransform (engine not available here): the layout rectangle of UI objects as settable plain data.
namespace UnityEngine
{
	/// <summary>
	/// Every GameObject's transform here. Anchors, pivot, size and anchored position are plain
	/// settable properties; <see cref="rect"/> is derived from size and pivot.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }

		public Vector2 sizeDelta { get; set; }

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// The rectangle in local space: size from sizeDelta, placed around the pivot.
		/// </summary>
		public Rect rect
		{
			get
			{
				Vector2 size = sizeDelta;
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}
	}
}
