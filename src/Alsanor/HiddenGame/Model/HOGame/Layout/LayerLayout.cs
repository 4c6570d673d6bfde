using System;
using LitJson;
using UnityEngine;

namespace Alsanor.HiddenGame.Model.HOGame.Layout
{
	/// <summary>
	/// Place and size of one art layer, in pixels, as exported with the art (scene backgrounds,
	/// character parts, puzzle pieces). The position is the layer's centre, y pointing up, so a
	/// centred sprite placed at Origin covers the layer's rectangle.
	/// </summary>
	[Serializable]
	public class LayerLayout
	{
		/// <summary>
		/// Name of the layer, which is also the name of its sprite.
		/// </summary>
		public string Id;

		/// <summary>
		/// Drawing order; higher is drawn later.
		/// </summary>
		public int Depth;

		public float CenterX;
		public float CenterY;
		public int Width;
		public int Height;

		public LayerLayout()
		{
		}

		public LayerLayout(string id, int depth, float centerX, float centerY, int width, int height)
		{
			Id = id;
			Depth = depth;
			CenterX = centerX;
			CenterY = centerY;
			Width = width;
			Height = height;
		}

		[JsonIgnore]
		public Vector2 Origin
		{
			get { return new Vector2(CenterX, CenterY); }
		}

		[JsonIgnore]
		public Vector2 TopLeft
		{
			get { return new Vector2(CenterX - Width / 2f, CenterY + Height / 2f); }
		}

		[JsonIgnore]
		public Vector2 BottomLeft
		{
			get { return new Vector2(CenterX - Width / 2f, CenterY - Height / 2f); }
		}
	}
}
