// Stand-in for Unity UI's Selectable (engine not available here): plain interactable flag.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Base of UI controls the player can use.
	/// </summary>
	public class Selectable : UIBehaviour
	{
		private bool _interactable = true;

		public bool interactable
		{
			get { return _interactable; }
			set { _interactable = value; }
		}
	}
}
