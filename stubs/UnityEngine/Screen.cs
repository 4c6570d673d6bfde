// Stand-in for Unity's Screen (engine not available here): a fixed 1280x720 screen.
namespace UnityEngine
{
	/// <summary>
	/// The screen: a fixed 1280x720 landscape display.
	/// </summary>
	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}

		public static float dpi
		{
			get { return 160f; }
		}
	}
}
