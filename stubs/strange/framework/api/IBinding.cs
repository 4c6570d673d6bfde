// Stand-in for StrangeIoC's binding interface: a key with an ordered list of values.
namespace strange.framework.api
{
	/// <summary>
	/// A key bound to an ordered list of values (command types, mediator types, …).
	/// </summary>
	public interface IBinding
	{
		/// <summary>What the binding is found by (a signal instance, a view type, …).</summary>
		object key { get; }

		/// <summary>The bound values, in order, as an <c>object[]</c> copy.</summary>
		object value { get; }

		/// <summary>Drops the first entry equal to <paramref name="o"/>.</summary>
		IBinding RemoveValue(object o);
	}
}
