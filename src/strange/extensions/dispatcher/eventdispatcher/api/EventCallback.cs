namespace strange.extensions.dispatcher.eventdispatcher.api
{
	/// <summary>
	/// Statement of the legal callback types.
	/// </summary>
	public delegate void EventCallback(IEvent payload);

	/// <summary>
	/// Statement of the legal callback types.
	/// </summary>
	public delegate void EmptyCallback();
}
