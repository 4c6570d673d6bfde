namespace strange.extensions.dispatcher.api
{
	/// <summary>
	/// Interface for an object that can be triggered by a trigger provider.
	/// </summary>
	public interface ITriggerable
	{
		/// <summary>
		/// Cause this object to react to a trigger keyed by the type parameter
		/// </summary>
		/// <param name="data">The data passed with the trigger</param>
		/// <returns>The result of the trigger</returns>
		bool Trigger<T>(object data);

		/// <summary>
		/// Cause this object to react to a trigger keyed by the given key
		/// </summary>
		/// <param name="key">The trigger key</param>
		/// <param name="data">The data passed with the trigger</param>
		/// <returns>The result of the trigger</returns>
		bool Trigger(object key, object data);
	}
}
