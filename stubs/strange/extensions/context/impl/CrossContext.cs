// Stand-in for StrangeIoC's CrossContext: a context whose injection binder shares cross-context bindings with the root.
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using UnityEngine;

namespace strange.extensions.context.impl
{
	/// <summary>
	/// A context with an injection binder. The first (root) context creates the binder for
	/// cross-context bindings; every later context's binder falls back to it, so what the root
	/// (or anyone) marks <c>CrossContext()</c> is seen everywhere, while other bindings stay
	/// in their context. Each context binds itself under ContextKeys.CONTEXT (as IContext) and
	/// its view's GameObject under ContextKeys.CONTEXT_VIEW (as GameObject), locally.
	/// </summary>
	public class CrossContext : Context
	{
		public CrossContext() : base()
		{
		}

		public CrossContext(MonoBehaviour view) : base(view)
		{
		}

		public CrossContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup)
		{
		}

		public ICrossContextInjectionBinder injectionBinder { get; set; }

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			var root = firstContext as CrossContext;
			injectionBinder = new CrossContextInjectionBinder();
			injectionBinder.CrossContextBinder = root != null && root != this && root.injectionBinder != null
				? root.injectionBinder.CrossContextBinder
				: new InjectionBinder();
		}

		protected override void instantiateCoreComponents()
		{
			base.instantiateCoreComponents();
			injectionBinder.Bind<IContext>().ToValue(this).ToName(ContextKeys.CONTEXT);
			injectionBinder.Bind<GameObject>().ToValue(contextView).ToName(ContextKeys.CONTEXT_VIEW);
		}

		/// <summary>Drops the context's own bindings; the root also drops the cross-context ones.</summary>
		public override void OnRemove()
		{
			var binder = injectionBinder as InjectionBinder;
			if (binder != null)
			{
				binder.Clear();
			}
			if (firstContext == this)
			{
				var shared = injectionBinder.CrossContextBinder as InjectionBinder;
				if (shared != null)
				{
					shared.Clear();
				}
			}
			base.OnRemove();
		}
	}
}
