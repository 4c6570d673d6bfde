using strange.framework.api;

namespace strange.extensions.pool.api
{
	/// <summary>
	/// A mechanism for recycling instances of a single class for performance.
	/// </summary>
	public interface IPool<T>: IPool, IManagedList
	{
		/// <summary>
		/// Get an instance from the pool
		/// </summary>
		/// <returns>A pooled instance</returns>
		T GetInstance();
	}
}
