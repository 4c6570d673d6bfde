namespace strange.extensions.dispatcher.api
{
	/// <summary>
	/// An interface for an important class that defines dispatching of events within an app nervous system.
	/// 
	/// The easiest way to think of an IDispacther is as having two outer ports and one inner.
	/// 
	///                      IDispatcher
	///        |             +--------------+               |
	///        |             |              |               |
	///        +------------->              |               |
	/// Dispatch(eventType)  |              |               |
	/// Dispatch(eventType,  |              |               |
	///          data)       |              |               |
	///        |             |          add()               |
	///        |             |   remove()                   |
	///        |             |              +--------------->
	///                      +--------------+
	/// </summary>
    public interface IDispatcher
	{
		/// <summary>
		/// Fire the event or signal (<b>eventType</b>) with no data
		/// </summary>
	    /// <param name="eventType">The ScriptableObject for broadcasting a Signal or non-unique event</param>
		void Dispatch(object eventType);

		/// <summary>
		/// Fire the event or signal (<b>eventType</b>) with <b>data</b>.
		/// </summary>
	    /// <param name="eventType">The ScriptableObject for broadcasting a Marker or unique event</param>
	    /// <param name="data">The data to be transported in the IEvent body</param> 
		void Dispatch(object eventType, object data);
	}
}
