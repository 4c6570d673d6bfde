// Stand-in for StrangeIoC's signals: Signal and Signal<T1..T4>, typed listener lists over BaseSignal.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
	/// <summary>
	/// A signal without payload. Dispatch calls its listeners and the command bindings hooked
	/// to it, in the order they were added.
	/// </summary>
	public class Signal : BaseSignal
	{
		public void AddListener(Action callback)
		{
			AddCallback(callback, false);
		}

		/// <summary>Adds a listener that is removed when the next dispatch starts.</summary>
		public void AddOnce(Action callback)
		{
			AddCallback(callback, true);
		}

		public void RemoveListener(Action callback)
		{
			RemoveCallback(callback);
		}

		public void Dispatch()
		{
			Send(new object[0]);
		}

		protected override void Invoke(Delegate callback, object[] args)
		{
			((Action)callback)();
		}
	}

	/// <summary>
	/// A signal with 1 payload value, handed to every listener and injected into bound commands by type.
	/// </summary>
	public class Signal<T1> : BaseSignal
	{
		public void AddListener(Action<T1> callback)
		{
			AddCallback(callback, false);
		}

		/// <summary>Adds a listener that is removed when the next dispatch starts.</summary>
		public void AddOnce(Action<T1> callback)
		{
			AddCallback(callback, true);
		}

		public void RemoveListener(Action<T1> callback)
		{
			RemoveCallback(callback);
		}

		public void Dispatch(T1 arg1)
		{
			Send(new object[] { arg1 });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T1) };
		}

		protected override void Invoke(Delegate callback, object[] args)
		{
			((Action<T1>)callback)((T1)args[0]);
		}
	}

	/// <summary>
	/// A signal with 2 payload values, handed to every listener and injected into bound commands by type.
	/// </summary>
	public class Signal<T1, T2> : BaseSignal
	{
		public void AddListener(Action<T1, T2> callback)
		{
			AddCallback(callback, false);
		}

		/// <summary>Adds a listener that is removed when the next dispatch starts.</summary>
		public void AddOnce(Action<T1, T2> callback)
		{
			AddCallback(callback, true);
		}

		public void RemoveListener(Action<T1, T2> callback)
		{
			RemoveCallback(callback);
		}

		public void Dispatch(T1 arg1, T2 arg2)
		{
			Send(new object[] { arg1, arg2 });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T1), typeof(T2) };
		}

		protected override void Invoke(Delegate callback, object[] args)
		{
			((Action<T1, T2>)callback)((T1)args[0], (T2)args[1]);
		}
	}

	/// <summary>
	/// A signal with 3 payload values, handed to every listener and injected into bound commands by type.
	/// </summary>
	public class Signal<T1, T2, T3> : BaseSignal
	{
		public void AddListener(Action<T1, T2, T3> callback)
		{
			AddCallback(callback, false);
		}

		/// <summary>Adds a listener that is removed when the next dispatch starts.</summary>
		public void AddOnce(Action<T1, T2, T3> callback)
		{
			AddCallback(callback, true);
		}

		public void RemoveListener(Action<T1, T2, T3> callback)
		{
			RemoveCallback(callback);
		}

		public void Dispatch(T1 arg1, T2 arg2, T3 arg3)
		{
			Send(new object[] { arg1, arg2, arg3 });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T1), typeof(T2), typeof(T3) };
		}

		protected override void Invoke(Delegate callback, object[] args)
		{
			((Action<T1, T2, T3>)callback)((T1)args[0], (T2)args[1], (T3)args[2]);
		}
	}

	/// <summary>
	/// A signal with 4 payload values, handed to every listener and injected into bound commands by type.
	/// </summary>
	public class Signal<T1, T2, T3, T4> : BaseSignal
	{
		public void AddListener(Action<T1, T2, T3, T4> callback)
		{
			AddCallback(callback, false);
		}

		/// <summary>Adds a listener that is removed when the next dispatch starts.</summary>
		public void AddOnce(Action<T1, T2, T3, T4> callback)
		{
			AddCallback(callback, true);
		}

		public void RemoveListener(Action<T1, T2, T3, T4> callback)
		{
			RemoveCallback(callback);
		}

		public void Dispatch(T1 arg1, T2 arg2, T3 arg3, T4 arg4)
		{
			Send(new object[] { arg1, arg2, arg3, arg4 });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T1), typeof(T2), typeof(T3), typeof(T4) };
		}

		protected override void Invoke(Delegate callback, object[] args)
		{
			((Action<T1, T2, T3, T4>)callback)((T1)args[0], (T2)args[1], (T3)args[2], (T4)args[3]);
		}
	}
}
