// Stand-in for Unity's CanvasGroup (engine not available here): plain data.
namespace UnityEngine
{
	/// <summary>
	/// Alpha and interactivity of a group of UI elements; plain data.
	/// </summary>
	public sealed class CanvasGroup : Behaviour
	{
		private float _alpha = 1f;
		private bool _interactable = true;

		public float alpha
		{
			get { return _alpha; }
			set { _alpha = value; }
		}

		public bool interactable
		{
			get { return _interactable; }
			set { _interactable = value; }
		}
	}
}
