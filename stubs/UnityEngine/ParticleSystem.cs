// Stand-in for Unity's ParticleSystem (engine not available here): draws nothing; reports playing for a short while after Play in game time.
namespace UnityEngine
{
	/// <summary>
	/// A particle effect. Nothing is drawn; after <see cref="Play(bool)"/> it reports
	/// <see cref="isPlaying"/> for <see cref="Duration"/> seconds of game time, so code waiting
	/// on it goes on.
	/// </summary>
	public sealed class ParticleSystem : Component
	{
		/// <summary>
		/// How long one play lasts (the effects' real durations are not known here).
		/// </summary>
		private const float Duration = 0.5f;

		private bool _playing;
		private float _playStartGameTime;

		public float startSize { get; set; }

		public bool isPlaying
		{
			get
			{
				if (_playing && Time.time - _playStartGameTime >= Duration)
				{
					_playing = false;
				}
				return _playing;
			}
		}

		public void Play(bool withChildren)
		{
			_playing = true;
			_playStartGameTime = Time.time;
		}

		public void Stop()
		{
			_playing = false;
		}
	}
}
