namespace strange.extensions.pool.api
{
	/// <summary>
	/// The different Pool recycling policies to use when a Pool requires inflation.
	/// </summary>
	public enum PoolInflationType
	{
		/// <summary>
		/// Implicit increment.
		/// </summary>
		INCREMENT,

		/// <summary>
		/// Doubling of the Pool size each infation.
		/// </summary>
		DOUBLE
	}
}
