// Stand-in for StrangeIoC's command binding: a signal bound to an ordered list of command types.
using strange.extensions.command.api;
using strange.framework.impl;

namespace strange.extensions.command.impl
{
	/// <summary>
	/// A signal (the key) bound to command types (the values). Flags and values are read at
	/// dispatch time, so changes to a live binding take effect on the next dispatch.
	/// </summary>
	public class CommandBinding : Binding, ICommandBinding
	{
		public CommandBinding(object key) : base(key)
		{
		}

		public bool isSequence { get; private set; }
		public bool isOneOff { get; private set; }

		public ICommandBinding To<T>()
		{
			return To(typeof(T));
		}

		public ICommandBinding To(object commandType)
		{
			AddValue(commandType);
			return this;
		}

		public ICommandBinding InSequence()
		{
			isSequence = true;
			return this;
		}

		public ICommandBinding Once()
		{
			isOneOff = true;
			return this;
		}

		public ICommandBinding Pooled()
		{
			return this;
		}

		public ICommandBinding UniqueValues(bool value)
		{
			uniqueValues = value;
			return this;
		}
	}
}
