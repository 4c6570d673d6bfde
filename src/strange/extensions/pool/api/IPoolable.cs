namespace strange.extensions.pool.api
{
	/// <summary>
	/// Implemented by classes that will be recycled by instance providers
	/// </summary>
	public interface IPoolable
	{
		/// <summary>
		/// Reset the object's state to that of a clean new instance
		/// </summary>
		void Restore();

		/// <summary>
		/// If not already true, make semantically return true.
		/// </summary>
		void Retain();

		/// <summary>
		/// Make semantically return false, then if nobody else needs it, return to pool
		/// </summary>
		void Release();

		/// <summary>
		/// Whether or not the object is still in use.
		/// </summary>
		/// <value><c>true</c> if retain; otherwise, <c>false</c>.</value>
		bool retain {get;}
	}
}
