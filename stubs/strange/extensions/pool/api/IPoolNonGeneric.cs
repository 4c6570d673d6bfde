// Stand-in for StrangeIoC's untyped pool interface, named by the pool api (IPool<T>).
namespace strange.extensions.pool.api
{
	/// <summary>
	/// A pool of instances of one type.
	/// </summary>
	public interface IPool
	{
		/// <summary>The type the pool hands out.</summary>
		System.Type poolType { get; }
	}
}
