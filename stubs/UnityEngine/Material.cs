// Stand-in for Unity's Material (engine not available here): plain data keeping the textures, offsets and scales set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A material: named textures with their offsets and scales.
	/// </summary>
	public class Material : Object
	{
		private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
		private readonly Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();

		/// <summary>
		/// A blank material (placeholder for art that is not shipped).
		/// </summary>
		public Material()
		{
		}

		/// <summary>
		/// A copy of <paramref name="source"/>.
		/// </summary>
		public Material(Material source)
		{
			name = source.name;
			_textures = new Dictionary<string, Texture>(source._textures);
			_offsets = new Dictionary<string, Vector2>(source._offsets);
			_scales = new Dictionary<string, Vector2>(source._scales);
		}

		public void SetTexture(string name, Texture t)
		{
			_textures[name] = t;
		}

		public void SetTextureOffset(string name, Vector2 o)
		{
			_offsets[name] = o;
		}

		public void SetTextureScale(string name, Vector2 s)
		{
			_scales[name] = s;
		}
	}
}
