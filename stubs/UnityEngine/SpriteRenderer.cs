// Stand-in for Unity's SpriteRenderer (engine not available here): plain data.
namespace UnityEngine
{
	/// <summary>
	/// Draws a sprite in the world; plain data.
	/// </summary>
	public sealed class SpriteRenderer : Renderer
	{
		private Color _color = Color.white;

		public Sprite sprite { get; set; }

		public Color color
		{
			get { return _color; }
			set { _color = value; }
		}
	}
}
