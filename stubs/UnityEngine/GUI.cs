// Stand-in for Unity's immediate-mode GUI (engine not available here): nothing is drawn and no button is ever clicked.
namespace UnityEngine
{
	/// <summary>
	/// Immediate-mode GUI; nothing is drawn and nobody clicks.
	/// </summary>
	public class GUI
	{
		private static GUISkin _skin;

		public static GUISkin skin
		{
			get { return _skin ?? (_skin = new GUISkin()); }
			set { _skin = value; }
		}

		/// <summary>
		/// False: the button is never clicked here.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			return false;
		}
	}
}
