// Stand-in for Unity's Touch (engine not available here): one finger on the screen; no touches happen here.
namespace UnityEngine
{
	/// <summary>
	/// State of one touch on the screen.
	/// </summary>
	public struct Touch
	{
		public TouchPhase phase { get; set; }
	}
}
