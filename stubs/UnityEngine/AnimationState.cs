// Stand-in for Unity's AnimationState (engine not available here): the play position of one clip of an Animation, advancing with game time.
namespace UnityEngine
{
	/// <summary>
	/// The state of one clip in an <see cref="Animation"/>: speed and play position. While
	/// playing, the position advances with <see cref="Time.time"/> until it runs out of the clip
	/// (the end when playing forward, the start when playing backward).
	/// </summary>
	public sealed class AnimationState : TrackedReference
	{
		private float _speed = 1f;
		private float _time;
		private float _playStartGameTime;
		private bool _playing;
		private readonly AnimationClip _clip;

		internal AnimationState(AnimationClip clip)
		{
			_clip = clip;
		}

		public bool enabled { get; set; }

		/// <summary>
		/// Length of the clip in seconds (<see cref="AnimationClip.DefaultLength"/> without a clip).
		/// </summary>
		public float length
		{
			get { return _clip != null && _clip.length > 0f ? _clip.length : AnimationClip.DefaultLength; }
		}

		/// <summary>
		/// Play speed; negative plays backward. Changing it keeps the current position.
		/// </summary>
		public float speed
		{
			get { return _speed; }
			set
			{
				Freeze();
				_speed = value;
			}
		}

		/// <summary>
		/// Speed in clip lengths per second.
		/// </summary>
		public float normalizedSpeed
		{
			get { return speed / length; }
			set { speed = value * length; }
		}

		/// <summary>
		/// Play position in seconds, clamped to the clip.
		/// </summary>
		public float time
		{
			get
			{
				if (!_playing)
				{
					return _time;
				}
				float position = _time + (Time.time - _playStartGameTime) * _speed;
				return Mathf.Clamp(position, 0f, length);
			}
			set
			{
				_time = value;
				_playStartGameTime = Time.time;
			}
		}

		/// <summary>
		/// Play position as a fraction of the clip (0 = start, 1 = end).
		/// </summary>
		public float normalizedTime
		{
			get { return time / length; }
			set { time = value * length; }
		}

		/// <summary>
		/// True from <see cref="Play"/> until the position has run out of the clip or it is stopped.
		/// </summary>
		internal bool isPlaying
		{
			get
			{
				if (!_playing)
				{
					return false;
				}
				// A speed of 0 would never end; the clip then counts as played out after its length.
				float remaining = _speed > 0f ? (length - _time) / _speed
					: _speed < 0f ? _time / -_speed
					: length;
				if (Time.time - _playStartGameTime < remaining)
				{
					return true;
				}
				_time = _speed < 0f ? 0f : length;
				_playing = false;
				enabled = false;
				return false;
			}
		}

		/// <summary>
		/// Starts playing from the current position; a position at the end (forward) or at the
		/// start (backward) starts over from the other side.
		/// </summary>
		internal void Play()
		{
			Freeze();
			if (_speed >= 0f && _time >= length)
			{
				_time = 0f;
			}
			else if (_speed < 0f && _time <= 0f)
			{
				_time = length;
			}
			_playStartGameTime = Time.time;
			_playing = true;
			enabled = true;
		}

		/// <summary>
		/// Stops playing and rewinds to the start, as Unity's Stop does.
		/// </summary>
		internal void Stop()
		{
			_playing = false;
			enabled = false;
			_time = 0f;
		}

		/// <summary>
		/// Keeps the current position as the new starting point of the play clock.
		/// </summary>
		private void Freeze()
		{
			_time = time;
			_playStartGameTime = Time.time;
		}
	}
}
