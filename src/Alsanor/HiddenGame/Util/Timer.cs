using System;
using System.Collections;
using UnityEngine;

namespace Alsanor.HiddenGame.Util
{
	/// <summary>
	/// Counts down a duration in a coroutine, calls an update callback every update interval (every
	/// frame when the interval is 0) and a finished callback at the end. A timer made with an owner
	/// runs on that owner's coroutines; one made without runs on a shared hidden object.
	/// Starting a running timer restarts it.
	/// </summary>
	public class Timer
	{
		private const string RUNNER_NAME = "TimerRunner";

		private static MonoBehaviour _sharedRunner;

		private readonly MonoBehaviour _owner;
		private Coroutine _routine;
		private float _duration;

		public Timer() : this(null)
		{
		}

		public Timer(MonoBehaviour owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Seconds counted since the start. Adding to it brings the end closer.
		/// </summary>
		public float ElapsedTimeInSeconds { get; set; }

		/// <summary>
		/// Time left until the end; zero when not running or done.
		/// </summary>
		public TimeSpan RemainingTime
		{
			get { return _routine == null ? TimeSpan.Zero : TimeSpan.FromSeconds(Math.Max(0f, _duration - ElapsedTimeInSeconds)); }
		}

		/// <summary>
		/// Share of the duration that has passed, from 0 to 1.
		/// </summary>
		public float Progress
		{
			get { return _duration <= 0f ? 1f : Mathf.Clamp01(ElapsedTimeInSeconds / _duration); }
		}

		/// <summary>
		/// Calls onUpdate every frame and onFinished at the end.
		/// </summary>
		public void StartTimer(float duration, Action<Timer> onUpdate, Action onFinished)
		{
			Start(duration, onUpdate, onFinished, 0f, false, false);
		}

		/// <summary>
		/// Calls onFinished at the end; with repeatEternally the timer then starts over.
		/// With pause it stands still while the game time is stopped (time scale 0).
		/// </summary>
		public void StartTimer(float duration, Action onFinished, float updateInterval = 0f, bool repeatEternally = false, bool pause = false)
		{
			Start(duration, null, onFinished, updateInterval, repeatEternally, pause);
		}

		/// <summary>
		/// Calls onUpdate every update interval; with repeatEternally the timer starts over at the
		/// end. With pause it stands still while the game time is stopped (time scale 0).
		/// </summary>
		public void StartTimer(float duration, Action<Timer> onUpdate, float updateInterval = 0f, bool repeatEternally = false, bool pause = false)
		{
			Start(duration, onUpdate, null, updateInterval, repeatEternally, pause);
		}

		public void StopTimer()
		{
			if (_routine != null && Runner != null)
			{
				Runner.StopCoroutine(_routine);
			}
			_routine = null;
		}

		private MonoBehaviour Runner
		{
			get
			{
				if (_owner != null)
				{
					return _owner;
				}
				if (_sharedRunner == null)
				{
					var runnerObject = new GameObject(RUNNER_NAME);
					UnityEngine.Object.DontDestroyOnLoad(runnerObject);
					_sharedRunner = runnerObject.AddComponent<TimerRunner>();
				}
				return _sharedRunner;
			}
		}

		private void Start(float duration, Action<Timer> onUpdate, Action onFinished, float updateInterval, bool repeatEternally, bool pause)
		{
			StopTimer();
			_duration = duration;
			ElapsedTimeInSeconds = 0f;
			_routine = Runner.StartCoroutine(Run(onUpdate, onFinished, updateInterval, repeatEternally, pause));
		}

		private IEnumerator Run(Action<Timer> onUpdate, Action onFinished, float updateInterval, bool repeatEternally, bool pause)
		{
			float sinceUpdate = 0f;
			float lastRealTime = Time.realtimeSinceStartup;
			do
			{
				while (ElapsedTimeInSeconds < _duration)
				{
					yield return null;
					float now = Time.realtimeSinceStartup;
					float delta = pause ? Time.deltaTime : now - lastRealTime;
					lastRealTime = now;
					ElapsedTimeInSeconds += delta;
					sinceUpdate += delta;
					if (onUpdate != null && sinceUpdate >= updateInterval)
					{
						sinceUpdate = 0f;
						onUpdate(this);
					}
				}
				if (onFinished != null)
				{
					onFinished();
				}
				if (repeatEternally)
				{
					ElapsedTimeInSeconds = 0f;
				}
			}
			while (repeatEternally);
			_routine = null;
		}

		/// <summary>
		/// Hidden object that runs the timers made without an owner.
		/// </summary>
		private class TimerRunner : MonoBehaviour
		{
		}
	}
}
