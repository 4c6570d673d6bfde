// Stand-in for Unity's GUISkin (engine not available here): plain styles.
namespace UnityEngine
{
	/// <summary>
	/// The styles of immediate-mode GUI controls.
	/// </summary>
	public sealed class GUISkin : Object
	{
		private GUIStyle _box = new GUIStyle();
		private GUIStyle _button = new GUIStyle();
		private GUIStyle _label = new GUIStyle();

		public GUIStyle box
		{
			get { return _box; }
			set { _box = value; }
		}

		public GUIStyle button
		{
			get { return _button; }
			set { _button = value; }
		}

		public GUIStyle label
		{
			get { return _label; }
			set { _label = value; }
		}
	}
}
