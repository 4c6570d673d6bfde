// Stand-in for Unity UI's CanvasScaler (engine not available here): plain scaling data.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Scales a canvas to the screen; plain data.
	/// </summary>
	public class CanvasScaler : UIBehaviour
	{
		private Vector2 _referenceResolution = new Vector2(800f, 600f);
		private float _scaleFactor = 1f;

		public Vector2 referenceResolution
		{
			get { return _referenceResolution; }
			set { _referenceResolution = value; }
		}

		public float scaleFactor
		{
			get { return _scaleFactor; }
			set { _scaleFactor = value; }
		}
	}
}
