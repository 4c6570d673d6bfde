namespace strange.extensions.pool.api
{
	/// <summary>
	/// Exceptions associated with Pools.
	/// </summary>
	public enum PoolExceptionType
	{
		/// <summary>
		/// The pool has overflowed.
		/// </summary>
		OVERFLOW,

		/// <summary>
		/// Attempt to retrieve an object of different Type from a Pool's mixed inventory.
		/// </summary>
		TYPE_MISMATCH,

		/// <summary>
		/// Attempt to provide an instance by a class with no instance provider (e.g. CommandBinder).
		/// </summary>
		NO_INSTANCE_PROVIDER
	}
}
