// Stand-in for Unity's GUIStyle (engine not available here): plain data.
namespace UnityEngine
{
	/// <summary>
	/// Look of immediate-mode GUI controls; plain data.
	/// </summary>
	public class GUIStyle
	{
		public int fontSize { get; set; }
	}
}
