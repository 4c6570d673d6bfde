// Stand-in for Unity's legacy Animation component (engine not available here): clips play in game time and report playing until played out.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The legacy animation component. Nothing moves here, but playing is timed: a clip started
	/// with <see cref="Play()"/> reports <see cref="isPlaying"/> until its length (or
	/// <see cref="AnimationClip.DefaultLength"/> without a known clip) has passed in game time at
	/// the state's speed, so that coroutines waiting on it go on.
	/// </summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationClip> _clips = new List<AnimationClip>();
		private Dictionary<string, AnimationState> _states;
		private List<AnimationState> _stateOrder;
		private int _statesOwnerId;
		private AnimationClip _clip;

		/// <summary>
		/// The default clip; setting it also adds it to the clips of this animation.
		/// </summary>
		public AnimationClip clip
		{
			get { return _clip; }
			set
			{
				_clip = value;
				if (value != null && !_clips.Contains(value))
				{
					_clips.Add(value);
				}
			}
		}

		public bool playAutomatically { get; set; }

		/// <summary>
		/// True while any state is playing.
		/// </summary>
		public bool isPlaying
		{
			get
			{
				bool playing = false;
				foreach (AnimationState state in StateOrder)
				{
					playing |= state.isPlaying;
				}
				return playing;
			}
		}

		/// <summary>
		/// The state of the named clip (created on first use).
		/// </summary>
		public AnimationState this[string name]
		{
			get { return GetState(name); }
		}

		/// <summary>
		/// The clip of that name, or null.
		/// </summary>
		public AnimationClip GetClip(string name)
		{
			return _clips.Find(c => c.name == name);
		}

		/// <summary>
		/// Plays the default clip (a nameless state of default length when there is none).
		/// </summary>
		public bool Play()
		{
			return Play(DefaultStateName);
		}

		/// <summary>
		/// Plays the named clip from the start of its state, stopping the others.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState playing = GetState(animation);
			foreach (AnimationState state in StateOrder)
			{
				if (state != playing)
				{
					state.Stop();
				}
			}
			playing.Play();
			return true;
		}

		/// <summary>
		/// Blends the named clip in; here it simply plays alongside the others (weights are not kept).
		/// </summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState state = GetState(animation);
			if (!state.isPlaying)
			{
				state.Play();
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state;
			return States.TryGetValue(name ?? DefaultStateName, out state) && state.isPlaying;
		}

		public void Stop()
		{
			foreach (AnimationState state in StateOrder)
			{
				state.Stop();
			}
		}

		public void Stop(string name)
		{
			AnimationState state;
			if (States.TryGetValue(name, out state))
			{
				state.Stop();
			}
		}

		/// <summary>
		/// Puts every state back to its start; playing states keep playing from there.
		/// </summary>
		public void Rewind()
		{
			foreach (AnimationState state in StateOrder)
			{
				state.time = 0f;
			}
		}

		/// <summary>
		/// Enumerates the states of all clips of this animation.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			foreach (AnimationClip known in _clips)
			{
				GetState(known.name);
			}
			return new List<AnimationState>(StateOrder).GetEnumerator();
		}

		/// <summary>
		/// Name of the default clip's state ("" when there is no default clip).
		/// </summary>
		private string DefaultStateName
		{
			get { return _clip != null ? _clip.name : string.Empty; }
		}

		/// <summary>
		/// The states by clip name.
		/// </summary>
		private Dictionary<string, AnimationState> States
		{
			get
			{
				EnsureOwnStates();
				return _states;
			}
		}

		/// <summary>
		/// The states in the order they were created.
		/// </summary>
		private List<AnimationState> StateOrder
		{
			get
			{
				EnsureOwnStates();
				return _stateOrder;
			}
		}

		/// <summary>
		/// Creates the state tables on first use. A copy made by Instantiate shares the original's
		/// tables at first; it then starts fresh states of its own, as play positions are not
		/// copied in Unity either.
		/// </summary>
		private void EnsureOwnStates()
		{
			if (_states == null || _statesOwnerId != GetInstanceID())
			{
				_states = new Dictionary<string, AnimationState>();
				_stateOrder = new List<AnimationState>();
				_statesOwnerId = GetInstanceID();
			}
		}

		private AnimationState GetState(string name)
		{
			name = name ?? string.Empty;
			AnimationState state;
			if (!States.TryGetValue(name, out state))
			{
				AnimationClip stateClip = GetClip(name) ?? (name.Length == 0 ? _clip : null);
				state = new AnimationState(stateClip);
				_states.Add(name, state);
				_stateOrder.Add(state);
			}
			return state;
		}
	}
}
