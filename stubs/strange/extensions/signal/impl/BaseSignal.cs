// Stand-in for StrangeIoC's signal base: a listener list dispatched over a snapshot.
using System;
using System.Collections.Generic;
using strange.extensions.signal.api;

namespace strange.extensions.signal.impl
{
	/// <summary>
	/// The listener list every signal shares. Listeners are matched by delegate equality and
	/// called in the order they were added, over a snapshot taken when the dispatch starts (a
	/// listener removed during a dispatch is still called in it; one added is not). Command
	/// binders listen through the untyped <see cref="IBaseSignal"/> members, which get the
	/// payload as <c>object[]</c>.
	/// </summary>
	public abstract class BaseSignal : IBaseSignal
	{
		private sealed class Entry
		{
			public Delegate callback;
			public bool once;
		}

		private readonly List<Entry> entries = new List<Entry>();

		/// <summary>The signal's payload types, in order.</summary>
		public virtual List<Type> GetTypes()
		{
			return new List<Type>();
		}

		public void RemoveAllListeners()
		{
			entries.Clear();
		}

		protected void AddCallback(Delegate callback, bool once)
		{
			if (callback != null)
			{
				entries.Add(new Entry { callback = callback, once = once });
			}
		}

		protected void RemoveCallback(Delegate callback)
		{
			int index = entries.FindIndex(e => e.callback.Equals(callback));
			if (index >= 0)
			{
				entries.RemoveAt(index);
			}
		}

		/// <summary>Calls every listener in the snapshot; one-shot listeners are dropped first.</summary>
		protected void Send(object[] args)
		{
			Entry[] snapshot = entries.ToArray();
			entries.RemoveAll(e => e.once);
			foreach (Entry entry in snapshot)
			{
				var untyped = entry.callback as Action<IBaseSignal, object[]>;
				if (untyped != null)
				{
					untyped(this, args);
				}
				else
				{
					Invoke(entry.callback, args);
				}
			}
		}

		/// <summary>Calls a typed listener of the concrete signal with the payload.</summary>
		protected abstract void Invoke(Delegate callback, object[] args);

		void IBaseSignal.Dispatch(object[] args)
		{
			Send(args ?? new object[0]);
		}

		void IBaseSignal.AddListener(Action<IBaseSignal, object[]> callback)
		{
			AddCallback(callback, false);
		}

		void IBaseSignal.AddOnce(Action<IBaseSignal, object[]> callback)
		{
			AddCallback(callback, true);
		}

		void IBaseSignal.RemoveListener(Action<IBaseSignal, object[]> callback)
		{
			RemoveCallback(callback);
		}
	}
}
