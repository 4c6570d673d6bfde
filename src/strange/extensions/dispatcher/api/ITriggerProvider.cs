namespace strange.extensions.dispatcher.api
{
	/// <summary>
	/// Interface for an object that passes triggers on to registered triggerables.
	/// </summary>
	public interface ITriggerProvider
	{
		/// <summary>
		/// Register a triggerable target
		/// </summary>
		/// <param name="target">The target to be triggered</param>
		void AddTriggerable(ITriggerable target);

		/// <summary>
		/// Unregister a triggerable target
		/// </summary>
		/// <param name="target">The target to be removed</param>
		void RemoveTriggerable(ITriggerable target);

		/// <summary>
		/// Count of registered triggerables
		/// </summary>
		int Triggerables { get; }
	}
}
