// Stand-in for Unity's Texture2D (engine not available here): a pixel array in memory.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A 2D texture kept as an array of colors, row by row from the bottom left.
	/// </summary>
	public sealed class Texture2D : Texture
	{
		private readonly Color[] _pixels;

		/// <summary>
		/// A new texture of the given size, all pixels clear.
		/// </summary>
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			_pixels = new Color[width * height];
		}

		/// <summary>
		/// A copy of all pixels.
		/// </summary>
		public Color[] GetPixels()
		{
			return (Color[])_pixels.Clone();
		}

		/// <summary>
		/// Writes a block of pixels at (x, y) from <paramref name="colors"/>, row by row.
		/// </summary>
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height || colors.Length < blockWidth * blockHeight)
			{
				throw new ArgumentException("Texture2D.SetPixels: block outside the texture or too few colors");
			}
			for (int row = 0; row < blockHeight; row++)
			{
				Array.Copy(colors, row * blockWidth, _pixels, (y + row) * width + x, blockWidth);
			}
		}

		/// <summary>
		/// Uploads the pixels to the graphics card in Unity; nothing to do here.
		/// </summary>
		public void Apply()
		{
		}
	}
}
