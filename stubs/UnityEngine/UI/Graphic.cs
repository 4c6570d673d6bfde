// Stand-in for Unity UI's Graphic (engine not available here): plain data of a drawn UI element.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Base of drawn UI elements: color and material; nothing is drawn here.
	/// </summary>
	public abstract class Graphic : UIBehaviour
	{
		private Color _color = Color.white;
		private Material _material;

		/// <summary>
		/// The element's RectTransform.
		/// </summary>
		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public virtual Color color
		{
			get { return _color; }
			set { _color = value; }
		}

		public virtual Material material
		{
			get { return _material; }
			set { _material = value; }
		}

		/// <summary>
		/// Sizes the element to its content in Unity; the art is not known here, so nothing changes.
		/// </summary>
		public virtual void SetNativeSize()
		{
		}

		/// <summary>
		/// Fades the drawn alpha (not <see cref="color"/>) in Unity; nothing is drawn here.
		/// </summary>
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
		}
	}
}
