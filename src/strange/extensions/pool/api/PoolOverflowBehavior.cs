namespace strange.extensions.pool.api
{
	/// <summary>
	/// How to respond to the Pool overflowing.
	/// </summary>
	public enum PoolOverflowBehavior
	{
		/// <summary>
		/// Fail inflation of the pool with an exception.
		/// </summary>
		EXCEPTION,

		/// <summary>
		/// Allow Pool inflation for the requested instances, but post a warning in the IDE.
		/// </summary>
		WARNING,

		/// <summary>
		/// Inflate but do not record or warn.
		/// </summary>
		IGNORE
	}
}
