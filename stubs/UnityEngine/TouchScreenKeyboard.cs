// Stand-in for Unity's TouchScreenKeyboard (engine not available here): there is no on-screen keyboard, so it is not supported.
namespace UnityEngine
{
	/// <summary>
	/// The device's on-screen keyboard. Not supported here; an opened one only holds its text.
	/// </summary>
	public sealed class TouchScreenKeyboard
	{
		private TouchScreenKeyboard(string text)
		{
			this.text = text;
		}

		/// <summary>
		/// False: there is no on-screen keyboard here.
		/// </summary>
		public static bool isSupported
		{
			get { return false; }
		}

		/// <summary>
		/// False: no keyboard is ever shown.
		/// </summary>
		public static bool visible
		{
			get { return false; }
		}

		public bool active { get; set; }

		public string text { get; set; }

		/// <summary>
		/// Returns a keyboard that only keeps the given text; nothing is shown.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert)
		{
			return new TouchScreenKeyboard(text);
		}
	}
}
