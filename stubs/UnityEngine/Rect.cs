// Stand-in for Unity's Rect (engine not available here): a 2D rectangle by position and size.
namespace UnityEngine
{
	/// <summary>
	/// A rectangle given by its x/y position and its width/height.
	/// </summary>
	public struct Rect
	{
		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float x { get; set; }

		public float y { get; set; }

		public float width { get; set; }

		public float height { get; set; }

		/// <summary>
		/// Left edge; setting it keeps the right edge.
		/// </summary>
		public float xMin
		{
			get { return x; }
			set
			{
				float right = xMax;
				x = value;
				width = right - value;
			}
		}

		/// <summary>
		/// Right edge; setting it keeps the left edge.
		/// </summary>
		public float xMax
		{
			get { return x + width; }
			set { width = value - x; }
		}

		/// <summary>
		/// Bottom edge; setting it keeps the top edge.
		/// </summary>
		public float yMin
		{
			get { return y; }
			set
			{
				float top = yMax;
				y = value;
				height = top - value;
			}
		}

		/// <summary>
		/// Top edge; setting it keeps the bottom edge.
		/// </summary>
		public float yMax
		{
			get { return y + height; }
			set { height = value - y; }
		}

		public override string ToString()
		{
			return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}
}
