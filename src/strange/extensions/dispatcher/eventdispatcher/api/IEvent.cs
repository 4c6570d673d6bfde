namespace strange.extensions.dispatcher.eventdispatcher.api
{
	/// <summary>
	/// The object that wraps any event dispatched in StrangeIoC
	/// </summary>
    public interface IEvent
	{
        /// <summary>
        /// The type of event. Often, this is an Enum value.
        /// </summary>
        object type { get; set; }

        /// <summary>
        /// The target on which the Event was dispatched.
        /// </summary>
        IEventDispatcher target { get; set; }

        /// <summary>
        /// Some arbitrary data being passed as part of the event.
        /// </summary>
        object data { get; set; }
    }
}
