// Stand-in for Unity's Input (engine not available here): nobody touches the screen, so no buttons, touches or mouse moves.
namespace UnityEngine
{
	/// <summary>
	/// Player input; here no button is pressed and no finger touches the screen.
	/// </summary>
	public static class Input
	{
		private static readonly Touch[] NoTouches = new Touch[0];

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static Touch[] touches
		{
			get { return NoTouches; }
		}

		public static bool GetButtonDown(string buttonName)
		{
			return false;
		}

		public static bool GetButtonUp(string buttonName)
		{
			return false;
		}
	}
}
