using System;
using System.Collections.Generic;

namespace strange.extensions.signal.api
{
	/// <summary>
	/// The interface for dynamic Dispatch and ValueEvent usage
	/// </summary>
    public interface IBaseSignal
	{
        /// <summary>
        /// Call to dispatch the Signal
        /// </summary>
        /// <param name="args"></param>
        void Dispatch(object[] args);

        /// <summary>
        /// Call to add a listener callback to the Signal
        /// </summary>
        /// <param name="callback"></param>
        void AddListener(Action<IBaseSignal, object[]> callback);

        /// <summary>
        /// Call to Add a one-off listener callback to the signal
        /// </summary>
        /// <param name="callback"></param>
        void AddOnce(Action<IBaseSignal, object[]> callback);

        /// <summary>
        /// Call to remove a listener from the Signal
        /// </summary>
        /// <param name="callback"></param>
        void RemoveListener(Action<IBaseSignal, object[]> callback);

		/// <summary>
		/// Lists the signal's parameter types, since Dispatch and the listeners see only an untyped
		/// object[].
		/// </summary>
		List<Type> GetTypes();
    }
}
