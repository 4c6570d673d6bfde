// Stand-in for Unity's Renderer (engine not available here): plain drawing-order data.
namespace UnityEngine
{
	/// <summary>
	/// Base of components that draw; only the drawing order is kept.
	/// </summary>
	public class Renderer : Component
	{
		public int sortingOrder { get; set; }

		public int sortingLayerID { get; set; }
	}
}
