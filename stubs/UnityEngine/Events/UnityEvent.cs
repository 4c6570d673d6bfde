// Stand-in for Unity's UnityEvent (engine not available here): an event without arguments whose listeners are really called.
using System;

namespace UnityEngine.Events
{
	/// <summary>
	/// An event without arguments (e.g. a button's click).
	/// </summary>
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddDelegate(call);
		}

		public void RemoveListener(UnityAction call)
		{
			RemoveDelegate(call);
		}

		/// <summary>
		/// Calls the listeners in the order they were added.
		/// </summary>
		public void Invoke()
		{
			foreach (Delegate listener in Listeners())
			{
				((UnityAction)listener)();
			}
		}
	}

	/// <summary>
	/// An event with one argument; subclassed to fix the argument type.
	/// </summary>
	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddDelegate(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			RemoveDelegate(call);
		}

		/// <summary>
		/// Calls the listeners in the order they were added.
		/// </summary>
		public void Invoke(T0 arg0)
		{
			foreach (Delegate listener in Listeners())
			{
				((UnityAction<T0>)listener)(arg0);
			}
		}
	}
}
