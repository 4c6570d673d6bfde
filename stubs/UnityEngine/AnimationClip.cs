// Stand-in for Unity's AnimationClip (engine not available here): a named clip with a length; no curves are played.
namespace UnityEngine
{
	/// <summary>
	/// An animation clip. Only its name and length matter here: they decide how long an
	/// <see cref="Animation"/> reports that it is playing.
	/// </summary>
	public sealed class AnimationClip : Motion
	{
		/// <summary>
		/// Length used for clips whose length is not known (art is not shipped).
		/// </summary>
		public const float DefaultLength = 0.5f;

		private float _length = DefaultLength;

		/// <summary>
		/// Length in seconds. Settable here so that the host or a test can give a clip its length.
		/// </summary>
		public float length
		{
			get { return _length; }
			set { _length = value; }
		}
	}
}
