// Stand-in for Unity's Sprite (engine not available here): plain data; a new one is a blank placeholder on a small texture.
namespace UnityEngine
{
	/// <summary>
	/// A picture cut from a texture. Art is not shipped here, so a sprite is a blank placeholder.
	/// </summary>
	public sealed class Sprite : Object
	{
		private const int PlaceholderSize = 4;

		/// <summary>
		/// A blank placeholder sprite covering a small blank texture.
		/// </summary>
		public Sprite()
		{
			texture = new Texture2D(PlaceholderSize, PlaceholderSize);
			rect = new Rect(0f, 0f, PlaceholderSize, PlaceholderSize);
			textureRect = rect;
		}

		/// <summary>
		/// The texture the sprite is cut from.
		/// </summary>
		public Texture2D texture { get; private set; }

		/// <summary>
		/// The sprite's rectangle in its original image.
		/// </summary>
		public Rect rect { get; private set; }

		/// <summary>
		/// Where the sprite lies in <see cref="texture"/> (after atlas packing).
		/// </summary>
		public Rect textureRect { get; private set; }

		/// <summary>
		/// Offset of <see cref="textureRect"/> within <see cref="rect"/>.
		/// </summary>
		public Vector2 textureRectOffset
		{
			get { return Vector2.zero; }
		}
	}
}
