// Stand-in for Unity's TextureFormat (engine not available here).
namespace UnityEngine
{
	/// <summary>
	/// Pixel format of a texture.
	/// </summary>
	public enum TextureFormat
	{
		PVRTC_RGBA4 = 33
	}
}
