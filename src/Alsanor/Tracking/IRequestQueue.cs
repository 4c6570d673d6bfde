namespace Alsanor.Tracking
{
	/// <summary>
	/// Request queue to ensure delivery of triggered requests after 
	/// the application closed unexpectedley (crash or logout).
	/// 
	/// Between Enquueing and Dequeueing attempts are written into file.
	/// In case of an crash, the queue (if any) is read from file
	/// and entries are re-submitted.
	/// </summary>

	public interface IRequestQueue
	{
		/// Sets the path to the playerprefs section (name) that should
		/// be used to backup the queue, so that the device local namespace will not be modified.
		/// Note: For web as target platform (name = null) queue is not supported
		void Init(string path);


		/// <summary>
		/// Enqueue the specified request until it will 
		/// be dequeued as successful.
		/// </summary>
		/// <param name="url">The request URL so send</param>

		void Enqueue(string url);
		
		/// <summary>
		/// Dequeues the specified request.
		/// </summary>
		/// <param name="url">Request to remove from list of not yet sent urls</param>
		/// <returns>True in case the provided url was known to the queue, otherwise false.</returns>

		bool Dequeue(string url);

		/// <summary>
		/// Peak this instance and returns the first element in the queue,
		/// but without removing it.
		/// </summary>
		/// <returns>First provided url of the non-empty queue, or null in ccase 
		/// of an emnpty queue.</returns>

		string Peak();

		/// <summary>
		/// Writes the whole queue to backup, so that the queue could
		/// be restored, if the game was closed unexpected.
		/// </summary>

		void Write();

		/// <summary>
		/// Clears this instance.
		/// </summary>

		void Clear ();
	}
}
