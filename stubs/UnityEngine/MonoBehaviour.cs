// Stand-in for Unity's MonoBehaviour (engine not available here): script components with messages, coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Base of the game's scripts. The engine calls Awake, OnEnable, Start, Update, LateUpdate,
	/// OnDisable, OnDestroy and OnApplicationPause(bool) by name (any access level, most-derived
	/// declaration) and steps the coroutines started here.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool Awoken;
		internal bool Started;

		/// <summary>
		/// Whether OnEnable was the last of OnEnable/OnDisable sent.
		/// </summary>
		internal bool EnabledState;

		/// <summary>
		/// Runs the routine to its first yield now, then steps it each frame while this behaviour
		/// lives and its object is active.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			EngineHost.StopCoroutine(this, routine);
		}

		/// <summary>
		/// Stops the coroutine started with this very iterator (a fresh iterator matches nothing).
		/// </summary>
		public void StopCoroutine(IEnumerator routine)
		{
			EngineHost.StopCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			EngineHost.StopCoroutines(this);
		}

		/// <summary>
		/// Calls the named method after <paramref name="time"/> game seconds, then every
		/// <paramref name="repeatRate"/> seconds, while the behaviour lives and its object is active.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			StartCoroutine(Repeat(methodName, time, repeatRate));
		}

		private IEnumerator Repeat(string methodName, float time, float repeatRate)
		{
			yield return new WaitForSeconds(time);
			while (true)
			{
				MessageCache.Invoke(this, methodName, null);
				yield return new WaitForSeconds(repeatRate);
			}
		}

		/// <summary>
		/// Logs a message, as Debug.Log.
		/// </summary>
		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
