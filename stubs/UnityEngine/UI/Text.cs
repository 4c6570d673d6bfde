// Stand-in for Unity UI's Text (engine not available here): plain data.
namespace UnityEngine.UI
{
	/// <summary>
	/// A UI label; keeps its text.
	/// </summary>
	public class Text : MaskableGraphic
	{
		private string _text = string.Empty;

		public virtual string text
		{
			get { return _text; }
			set { _text = value ?? string.Empty; }
		}
	}
}
