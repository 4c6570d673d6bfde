using System;

namespace Promises
{
	/// <summary>
	/// A result that arrives later: it settles once, as fulfilled with a value or failed with an
	/// exception. Thread-safe; handlers added after it settled run at once on the adding thread.
	/// </summary>
	public class Promise<T>
	{
		private readonly object _lock = new object();
		private PromiseState _state = PromiseState.Unfulfilled;
		private T _value;
		private Exception _error;
		private Action<T> _onFulfilled;
		private Action<Exception> _onFailed;

		public PromiseState State
		{
			get
			{
				lock (_lock)
				{
					return _state;
				}
			}
		}

		/// <summary>
		/// Runs with the value when the promise is fulfilled, on the thread that fulfils it.
		/// </summary>
		public event Action<T> OnFulfilled
		{
			add
			{
				lock (_lock)
				{
					if (_state == PromiseState.Unfulfilled)
					{
						_onFulfilled += value;
						return;
					}
					if (_state != PromiseState.Fulfilled)
					{
						return;
					}
				}
				value(_value);
			}
			remove
			{
				lock (_lock)
				{
					_onFulfilled -= value;
				}
			}
		}

		/// <summary>
		/// Runs with the exception when the promise fails, on the thread that fails it.
		/// </summary>
		public event Action<Exception> OnFailed
		{
			add
			{
				lock (_lock)
				{
					if (_state == PromiseState.Unfulfilled)
					{
						_onFailed += value;
						return;
					}
					if (_state != PromiseState.Failed)
					{
						return;
					}
				}
				value(_error);
			}
			remove
			{
				lock (_lock)
				{
					_onFailed -= value;
				}
			}
		}

		/// <summary>
		/// Settles the promise with a value; later calls to Fulfill or Fail are ignored.
		/// </summary>
		internal void Fulfill(T value)
		{
			Action<T> handlers;
			lock (_lock)
			{
				if (_state != PromiseState.Unfulfilled)
				{
					return;
				}
				_value = value;
				_state = PromiseState.Fulfilled;
				handlers = _onFulfilled;
				_onFulfilled = null;
				_onFailed = null;
			}
			if (handlers != null)
			{
				handlers(value);
			}
		}

		/// <summary>
		/// Settles the promise with an error; later calls to Fulfill or Fail are ignored.
		/// </summary>
		internal void Fail(Exception error)
		{
			Action<Exception> handlers;
			lock (_lock)
			{
				if (_state != PromiseState.Unfulfilled)
				{
					return;
				}
				_error = error;
				_state = PromiseState.Failed;
				handlers = _onFailed;
				_onFulfilled = null;
				_onFailed = null;
			}
			if (handlers != null)
			{
				handlers(error);
			}
		}

		/// <summary>
		/// A promise of the function's result, run on the thread that fulfils this one. A failure
		/// here, or an exception in the function, fails it.
		/// </summary>
		public Promise<TResult> Then<TResult>(Func<T, TResult> next)
		{
			Promise<TResult> result = new Promise<TResult>();
			OnFulfilled += delegate(T value)
			{
				TResult mapped;
				try
				{
					mapped = next(value);
				}
				catch (Exception e)
				{
					result.Fail(e);
					return;
				}
				result.Fulfill(mapped);
			};
			OnFailed += result.Fail;
			return result;
		}

		/// <summary>
		/// A promise that turns a failure of this one into the value the function gives for it.
		/// </summary>
		public Promise<T> Rescue(Func<Exception, T> rescue)
		{
			Promise<T> result = new Promise<T>();
			OnFulfilled += result.Fulfill;
			OnFailed += delegate(Exception error)
			{
				T value;
				try
				{
					value = rescue(error);
				}
				catch (Exception e)
				{
					result.Fail(e);
					return;
				}
				result.Fulfill(value);
			};
			return result;
		}

		/// <summary>
		/// Runs the matching handler (either may be null), then onFinally, on the main thread at
		/// the next frame after this promise settles. The returned promise settles like this one
		/// once the handlers have run; it fails if a handler throws.
		/// </summary>
		public Promise<T> QueueOnMainThread(Action<T> onFulfilled, Action<Exception> onFailed = null, Action onFinally = null)
		{
			PromiseRunner.Ensure();
			Promise<T> result = new Promise<T>();
			OnFulfilled += delegate(T value)
			{
				PromiseRunner.Enqueue(delegate
				{
					try
					{
						if (onFulfilled != null)
						{
							onFulfilled(value);
						}
						if (onFinally != null)
						{
							onFinally();
						}
					}
					catch (Exception e)
					{
						result.Fail(e);
						throw;
					}
					result.Fulfill(value);
				});
			};
			OnFailed += delegate(Exception error)
			{
				PromiseRunner.Enqueue(delegate
				{
					try
					{
						if (onFailed != null)
						{
							onFailed(error);
						}
						if (onFinally != null)
						{
							onFinally();
						}
					}
					finally
					{
						result.Fail(error);
					}
				});
			};
			return result;
		}
	}

	/// <summary>
	/// The producing side of a promise: whoever holds it settles the promise it hands out.
	/// </summary>
	public class Deferred<T>
	{
		private readonly Promise<T> _promise = new Promise<T>();

		public Promise<T> promise
		{
			get { return _promise; }
		}

		public void Fulfill(T value)
		{
			_promise.Fulfill(value);
		}

		public void Fail(Exception error)
		{
			_promise.Fail(error);
		}
	}
}
