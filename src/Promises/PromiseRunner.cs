using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace Promises
{
	/// <summary>
	/// Hidden persistent object that runs promise coroutines and, each frame, the handlers queued
	/// for the main thread.
	/// </summary>
	internal class PromiseRunner : MonoBehaviour
	{
		private const string GAME_OBJECT_NAME = "Promises";

		private static readonly ConcurrentQueue<Action> _mainThreadQueue = new ConcurrentQueue<Action>();
		private static readonly object _lock = new object();
		private static PromiseRunner _instance;

		/// <summary>
		/// The runner, created on first use (call it first from the main thread).
		/// </summary>
		internal static PromiseRunner Ensure()
		{
			lock (_lock)
			{
				if (_instance == null)
				{
					GameObject go = new GameObject(GAME_OBJECT_NAME);
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<PromiseRunner>();
				}
				return _instance;
			}
		}

		internal static void Enqueue(Action action)
		{
			_mainThreadQueue.Enqueue(action);
		}

		/// <summary>
		/// Runs what was queued before this frame; a handler that throws is logged and the rest
		/// still run.
		/// </summary>
		private void Update()
		{
			int count = _mainThreadQueue.Count;
			Action action;
			while (count-- > 0 && _mainThreadQueue.TryDequeue(out action))
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
