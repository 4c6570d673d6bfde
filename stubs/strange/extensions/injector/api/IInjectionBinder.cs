// Stand-in for StrangeIoC's injection binder interface: bindings by type and name, and instances from them.
using System;
using strange.framework.api;

namespace strange.extensions.injector.api
{
	/// <summary>
	/// Makes bindings by type (and name), and hands out instances with their <c>[Inject]</c>
	/// members filled.
	/// </summary>
	public interface IInjectionBinder : IInstanceProvider
	{
		/// <summary>A new binding for the type; it replaces a binding already made here for the same key.</summary>
		IInjectionBinding Bind<T>();
		IInjectionBinding Bind(Type key);

		/// <summary>The binding (this binder's, else the cross-context one), or null.</summary>
		IInjectionBinding GetBinding<T>();
		IInjectionBinding GetBinding<T>(object name);
		IInjectionBinding GetBinding(Type key);
		IInjectionBinding GetBinding(Type key, object name);

		T GetInstance<T>(object name);
		object GetInstance(Type key, object name);

		void Unbind<T>();
		void Unbind<T>(object name);
		void Unbind(Type key);
		void Unbind(Type key, object name);

		/// <summary>Fills the <c>[Inject]</c> members of an existing object, then calls its <c>[PostConstruct]</c> methods.</summary>
		object InjectInto(object target);
	}
}
