// Stand-in for Unity UI's Image (engine not available here): plain data.
namespace UnityEngine.UI
{
	/// <summary>
	/// A UI picture; keeps its sprite and fill amount.
	/// </summary>
	public class Image : MaskableGraphic
	{
		private float _fillAmount = 1f;

		public Sprite sprite { get; set; }

		/// <summary>
		/// Filled part, from 0 to 1.
		/// </summary>
		public float fillAmount
		{
			get { return _fillAmount; }
			set { _fillAmount = Mathf.Clamp(value, 0f, 1f); }
		}
	}
}
