// Stand-in for Unity's Canvas (engine not available here): covers the fixed screen.
namespace UnityEngine
{
	/// <summary>
	/// Root of a UI; it covers the whole screen.
	/// </summary>
	public sealed class Canvas : Behaviour
	{
		/// <summary>
		/// The screen area of the canvas in pixels.
		/// </summary>
		public Rect pixelRect
		{
			get { return new Rect(0f, 0f, Screen.width, Screen.height); }
		}
	}
}
