using System.Collections;
using UnityEngine;

/// <summary>
/// A coroutine wrapped as an object that can be started later and asked whether it is still
/// running. It runs on the given MonoBehaviour (so it ends with that object, as Unity coroutines
/// do) or on a shared persistent runner.
/// </summary>
public class Job
{
	private readonly IEnumerator _coroutine;
	private readonly MonoBehaviour _owner;
	private readonly float _delay;
	private bool _started;

	/// <summary>
	/// True from start() until the coroutine has finished.
	/// </summary>
	public bool running { get; private set; }

	private Job(IEnumerator coroutine, MonoBehaviour owner, float delay)
	{
		_coroutine = coroutine;
		_owner = owner;
		_delay = delay;
	}

	/// <summary>
	/// Wraps the coroutine; with shouldStart it starts at once. A positive delay (seconds) is
	/// waited before the coroutine's first step.
	/// </summary>
	public static Job make(IEnumerator coroutine, MonoBehaviour owner = null, bool shouldStart = true, float delay = 0f)
	{
		Job job = new Job(coroutine, owner, delay);
		if (shouldStart)
		{
			job.start();
		}
		return job;
	}

	/// <summary>
	/// Starts the coroutine; does nothing while it is already running. After it ended, the same
	/// (finished) routine is run again, which ends at once.
	/// </summary>
	public void start()
	{
		if (running)
		{
			return;
		}
		running = true;
		MonoBehaviour runner = _owner != null ? _owner : JobRunner.Instance;
		runner.StartCoroutine(Work(!_started));
		_started = true;
	}

	private IEnumerator Work(bool firstStart)
	{
		if (firstStart && _delay > 0f)
		{
			yield return new WaitForSeconds(_delay);
		}
		while (_coroutine != null && _coroutine.MoveNext())
		{
			yield return _coroutine.Current;
		}
		running = false;
	}

	/// <summary>
	/// Hidden persistent object that runs jobs without an owner.
	/// </summary>
	private class JobRunner : MonoBehaviour
	{
		private static JobRunner _instance;

		public static JobRunner Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject go = new GameObject("JobRunner");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<JobRunner>();
				}
				return _instance;
			}
		}
	}
}
