using UnityEngine;
using strange.framework.api;
using strange.extensions.command.api;

namespace strange.extensions.sequencer.api
{
	/// <summary>
	/// Defines the contract mechanism for Sequencers
	/// </summary>
	public interface ISequencer : ICommandBinder
	{
        /// <summary>
        /// Dereferences the Command object from IoC when execution is complete
        /// </summary>
        /// <param name="command"></param>
        void ReleaseCommand(ISequenceCommand command);

        /// <summary>
        /// Bind a trigger type to a sequence
        /// </summary>
        new ISequenceBinding Bind<T>();

        /// <summary>
        /// Bind a trigger key to a sequence
        /// </summary>
        /// <param name="value"></param>
        new ISequenceBinding Bind(object value);
    }
}
