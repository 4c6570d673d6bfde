// Stand-in for Unity's Texture (engine not available here): plain width and height.
namespace UnityEngine
{
	/// <summary>
	/// Base of textures: its size in pixels.
	/// </summary>
	public class Texture : Object
	{
		public int width { get; set; }

		public int height { get; set; }
	}
}
