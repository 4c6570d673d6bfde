// Stand-in for StrangeIoC's injection binding interface: how one key (type plus optional name) is resolved.
namespace strange.extensions.injector.api
{
	/// <summary>
	/// How a type (plus optional name) is resolved: a new instance each time, one shared
	/// instance, or a given value. Every method returns the binding for chaining.
	/// </summary>
	public interface IInjectionBinding
	{
		/// <summary>The type asked for.</summary>
		System.Type key { get; }

		/// <summary>The name, or null for the unnamed binding.</summary>
		object name { get; }

		/// <summary>The concrete type to create, or the value for a value binding.</summary>
		object value { get; }

		InjectionBindingType type { get; }

		/// <summary>True once the binding is shared by every context.</summary>
		bool isCrossContext { get; }

		/// <summary>Resolves to instances of <typeparamref name="T"/>.</summary>
		IInjectionBinding To<T>();

		/// <summary>Resolves to instances of a type, or (given an object) behaves as ToValue.</summary>
		IInjectionBinding To(object o);

		/// <summary>One instance, created on first use and shared afterwards.</summary>
		IInjectionBinding ToSingleton();

		/// <summary>Always this value (injected once, on first use).</summary>
		IInjectionBinding ToValue(object o);

		/// <summary>Files the binding under a name; <c>[Inject(name)]</c> finds it.</summary>
		IInjectionBinding ToName(object name);

		/// <summary>Moves the binding to the binder shared by all contexts.</summary>
		IInjectionBinding CrossContext();
	}
}
