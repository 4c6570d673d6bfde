// Stand-in for StrangeIoC's binder interface: makes, finds and removes bindings by key.
namespace strange.framework.api
{
	/// <summary>
	/// Makes, finds and removes bindings by key.
	/// </summary>
	public interface IBinder
	{
		IBinding Bind<T>();
		IBinding Bind(object key);

		/// <summary>The binding for the key, or null.</summary>
		IBinding GetBinding<T>();

		/// <summary>The binding for the key, or null.</summary>
		IBinding GetBinding(object key);

		void Unbind<T>();

		/// <summary>Removes the binding for a key, or the given binding itself.</summary>
		void Unbind(object keyOrBinding);
	}
}
