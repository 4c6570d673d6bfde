// Stand-in for StrangeIoC's managed-list interface, named by the pool api (IPool<T>).
namespace strange.framework.api
{
	/// <summary>
	/// A list of instances a pool manages.
	/// </summary>
	public interface IManagedList
	{
		/// <summary>How many instances the list holds.</summary>
		int size { get; }
	}
}
