// Stand-in for Unity UI's LayoutElement (engine not available here): plain layout data.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Layout settings of a UI element; plain data.
	/// </summary>
	public class LayoutElement : UIBehaviour
	{
		public virtual bool ignoreLayout { get; set; }
	}
}
