using System;
using System.Collections;
using UnityEngine;

namespace Alsanor.HiddenGame.Service.CDNService
{
	/// <summary>
	/// Unity doesn't dispose the WWW instances.
	/// To do a manual disposal we need access to a MonoBehaviour instance.
	/// This class forms an asynchronous interaction between MonoBehaviour and a pure C# implementation.
	/// The problem is that its hard to find out, if a WWW instance can be savely disposed.
	/// For example, if a image download with WWW is not completed yet, the WWW.Dispose ends up
	/// in a native deadlock of Unity.
	///
	/// Here the solution to this problem:
	/// a list of disposables, which are disposed, until its exceptionless.
	/// The exception catching is a kind of reference counting.
	/// </summary>
	public class WWWDisposerProxy : MonoBehaviour
	{
		/// <summary>
		/// A method call, which is executed every n seconds
		/// </summary>
		public Action Tick;

		/// <summary>
		/// How often Tick is called
		/// </summary>
		private int _interval = 5;

		/// <summary>
		/// How often Tick is called
		/// </summary>
		public int Interval
		{
			get { return _interval; }
			set { _interval = value; }
		}

		void Start()
		{
			// keep object alive even, if scenes switched
			DontDestroyOnLoad(gameObject);

			// call Tick method every n seconds
			StartCoroutine(UpdateRoutine());
		}

		private IEnumerator UpdateRoutine()
		{
			while (true)
			{
				// Waits before the first call, so Tick first runs one interval after Start. The
				// interval is read each loop, so changes to Interval apply to the next wait.
				yield return new WaitForSeconds(_interval);
				if (Tick != null)
				{
					Tick();
				}
			}
		}
	}
}
