using System;
using System.Collections;
using System.Threading;

namespace Promises
{
	/// <summary>
	/// Starts promises: WithAction runs a function on a background thread, WithCoroutine runs a
	/// coroutine on the main thread (the last value it yields becomes the result), All and Collect
	/// wait for several promises.
	/// </summary>
	public static class Promise
	{
		/// <summary>
		/// Runs the function on a thread-pool thread; its return value fulfils the promise, an
		/// exception fails it. Handlers added with += run on that thread (or at once, on the
		/// caller's thread, when the promise is already settled); use QueueOnMainThread for code
		/// that touches Unity objects.
		/// </summary>
		public static Promise<T> WithAction<T>(Func<T> action)
		{
			PromiseRunner.Ensure();
			Promise<T> promise = new Promise<T>();
			ThreadPool.QueueUserWorkItem(delegate
			{
				T result;
				try
				{
					result = action();
				}
				catch (Exception e)
				{
					promise.Fail(e);
					return;
				}
				promise.Fulfill(result);
			});
			return promise;
		}

		/// <summary>
		/// Runs the action on a thread-pool thread; the promise is fulfilled with true when it
		/// returns.
		/// </summary>
		public static Promise<bool> WithAction(Action action)
		{
			return WithAction<bool>(delegate
			{
				action();
				return true;
			});
		}

		/// <summary>
		/// Runs the coroutine on the main thread. Every value it yields is handed on to the engine
		/// (so WWW, WaitForSeconds and nested routines wait as usual); the last value yielded
		/// becomes the result (default(T) when it is not a T). An exception fails the promise.
		/// </summary>
		public static Promise<T> WithCoroutine<T>(Func<IEnumerator> routine)
		{
			Promise<T> promise = new Promise<T>();
			PromiseRunner.Ensure().StartCoroutine(RunCoroutine(routine, promise));
			return promise;
		}

		private static IEnumerator RunCoroutine<T>(Func<IEnumerator> start, Promise<T> promise)
		{
			IEnumerator routine;
			try
			{
				routine = start();
			}
			catch (Exception e)
			{
				promise.Fail(e);
				yield break;
			}
			object last = null;
			while (true)
			{
				object current;
				try
				{
					if (routine == null || !routine.MoveNext())
					{
						break;
					}
					current = routine.Current;
				}
				catch (Exception e)
				{
					promise.Fail(e);
					yield break;
				}
				last = current;
				yield return current;
			}
			promise.Fulfill(last is T ? (T)last : default(T));
		}

		/// <summary>
		/// Fulfilled with all results in order once every promise is fulfilled; fails with the
		/// first failure.
		/// </summary>
		public static Promise<object[]> All(params Promise<object>[] promises)
		{
			Promise<object[]> all = new Promise<object[]>();
			object[] results = new object[promises.Length];
			int pending = promises.Length;
			if (pending == 0)
			{
				all.Fulfill(results);
				return all;
			}
			for (int i = 0; i < promises.Length; i++)
			{
				int index = i;
				promises[i].OnFulfilled += delegate(object result)
				{
					results[index] = result;
					if (Interlocked.Decrement(ref pending) == 0)
					{
						all.Fulfill(results);
					}
				};
				promises[i].OnFailed += delegate(Exception error)
				{
					all.Fail(error);
				};
			}
			return all;
		}

		/// <summary>
		/// Waits until every promise is settled, failed or not, and is fulfilled with the results
		/// in order (null for a failed one). It never fails.
		/// </summary>
		public static Promise<object[]> Collect(params Promise<object>[] promises)
		{
			Promise<object[]> collected = new Promise<object[]>();
			object[] results = new object[promises.Length];
			int pending = promises.Length;
			if (pending == 0)
			{
				collected.Fulfill(results);
				return collected;
			}
			for (int i = 0; i < promises.Length; i++)
			{
				int index = i;
				promises[i].OnFulfilled += delegate(object result)
				{
					results[index] = result;
					if (Interlocked.Decrement(ref pending) == 0)
					{
						collected.Fulfill(results);
					}
				};
				promises[i].OnFailed += delegate(Exception error)
				{
					if (Interlocked.Decrement(ref pending) == 0)
					{
						collected.Fulfill(results);
					}
				};
			}
			return collected;
		}
	}
}
