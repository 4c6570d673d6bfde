// Stand-in for Unity UI's MaskableGraphic (engine not available here): base of Image and Text.
namespace UnityEngine.UI
{
	/// <summary>
	/// A drawn UI element that masks can clip.
	/// </summary>
	public abstract class MaskableGraphic : Graphic
	{
	}
}
