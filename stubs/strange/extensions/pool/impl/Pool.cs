// Stand-in for StrangeIoC's Pool<T>, named by IPooledCommandBinder; nothing in the game pools, so it hands out new instances.
using System;
using strange.extensions.pool.api;

namespace strange.extensions.pool.impl
{
	/// <summary>
	/// A pool of <typeparamref name="T"/>. Nothing reuses instances here: each call makes a new one.
	/// </summary>
	public class Pool<T> : IPool<T>
	{
		public Type poolType
		{
			get { return typeof(T); }
		}

		/// <summary>Always 0: no instance is kept.</summary>
		public int size
		{
			get { return 0; }
		}

		public T GetInstance()
		{
			return (T)Activator.CreateInstance(typeof(T), true);
		}
	}
}
