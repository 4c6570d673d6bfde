// Stand-in for Unity's UnityEventBase (engine not available here): keeps the runtime listeners of an event.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// Base of the events: the list of runtime listeners, called in the order they were added.
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		private readonly List<Delegate> _listeners = new List<Delegate>();

		/// <summary>
		/// Removes every listener added at runtime.
		/// </summary>
		public void RemoveAllListeners()
		{
			_listeners.Clear();
		}

		protected void AddDelegate(Delegate call)
		{
			if (call != null)
			{
				_listeners.Add(call);
			}
		}

		/// <summary>
		/// Removes every registration of <paramref name="call"/>.
		/// </summary>
		protected void RemoveDelegate(Delegate call)
		{
			_listeners.RemoveAll(d => d.Equals(call));
		}

		/// <summary>
		/// A snapshot of the listeners, so that listeners may add or remove listeners while being called.
		/// </summary>
		protected Delegate[] Listeners()
		{
			return _listeners.ToArray();
		}
	}
}
