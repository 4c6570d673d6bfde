using System.Collections;
using UnityEngine;

namespace Alsanor.HiddenGame.Model.HOGame.Layout
{
	/// <summary>
	/// Runs coroutines for code that is no MonoBehaviour, on a hidden object that lives across
	/// scenes.
	/// </summary>
	public class CoroutineRunner : MonoBehaviour
	{
		private static CoroutineRunner _instance;

		/// <summary>
		/// T names what the routine yields; the routine runs the same for any T.
		/// </summary>
		public static Coroutine StartRoutine<T>(IEnumerator routine)
		{
			if (!_instance)
			{
				GameObject host = new GameObject("CoroutineRunner");
				DontDestroyOnLoad(host);
				_instance = host.AddComponent<CoroutineRunner>();
			}
			return _instance.StartCoroutine(routine);
		}
	}
}
