// Stand-in for StrangeIoC's cross-context injection binder: a context's own bindings plus the ones shared by all contexts.
using System;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	/// <summary>
	/// A context's injection binder. Its own bindings come first; then the cross-context binder,
	/// which the first (root) context creates and every later context shares. A binding marked
	/// <c>CrossContext()</c> moves into the shared binder.
	/// </summary>
	public class CrossContextInjectionBinder : InjectionBinder, ICrossContextInjectionBinder
	{
		/// <summary>The binder shared by all contexts.</summary>
		public IInjectionBinder CrossContextBinder { get; set; }

		public override IInjectionBinding GetBinding(Type key, object name)
		{
			IInjectionBinding binding = base.GetBinding(key, name);
			if (binding == null && CrossContextBinder != null)
			{
				binding = CrossContextBinder.GetBinding(key, name);
			}
			return binding;
		}

		public override void Unbind(Type key, object name)
		{
			if (base.GetBinding(key, name) != null)
			{
				base.Unbind(key, name);
			}
			else if (CrossContextBinder != null)
			{
				CrossContextBinder.Unbind(key, name);
			}
		}

		internal override void MoveToCrossContext(InjectionBinding binding)
		{
			var shared = CrossContextBinder as InjectionBinder;
			if (shared == null || binding.holder == shared)
			{
				return;
			}
			binding.holder.Remove(binding, binding.name);
			shared.Store(binding, binding.name);
		}
	}
}
