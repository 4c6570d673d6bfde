// Stand-in for StrangeIoC's Context: the start-up order of a context and the static first (root) context.
using strange.extensions.context.api;
using UnityEngine;

namespace strange.extensions.context.impl
{
	/// <summary>
	/// The base of all contexts.
	/// <para>Start-up order:</para>
	/// <list type="number">
	/// <item>constructor <c>(view, autoStartup)</c>: <see cref="contextView"/> = the view's GameObject;
	/// the first context ever built (while <see cref="firstContext"/> is null) becomes
	/// <see cref="firstContext"/>, the root; then <see cref="addCoreComponents"/> (binders; a
	/// later context links to the root's cross-context bindings here) and
	/// <see cref="instantiateCoreComponents"/> (the context's own keys bound: ContextKeys.CONTEXT,
	/// ContextKeys.CONTEXT_VIEW). With autoStartup true, <see cref="mapBindings"/> and then
	/// <see cref="postBindings"/> run too, so the bindings are usable as soon as <c>new</c> returns.</item>
	/// <item><see cref="Start"/>: runs mapBindings and postBindings if the constructor did not
	/// (autoStartup false), then <see cref="Launch"/>. Mapping and launching each happen once,
	/// however often Start is called.</item>
	/// </list>
	/// The constructors <c>()</c> and <c>(view)</c> mean <c>(null, false)</c> and <c>(view, true)</c>.
	/// <para>Teardown: the ContextView's OnDestroy calls <see cref="OnRemove"/>. When the first
	/// context goes, <see cref="firstContext"/> is null again (and the cross-context bindings are
	/// dropped), so the next context built is a new root, as when the program starts again.</para>
	/// </summary>
	public class Context : IContext
	{
		private bool mapped;
		private bool launched;

		/// <summary>The first context built (the root); null before, and again once it was removed.</summary>
		public static IContext firstContext { get; protected set; }

		public Context() : this(null, false)
		{
		}

		public Context(MonoBehaviour view) : this(view, true)
		{
		}

		public Context(MonoBehaviour view, bool autoStartup)
		{
			if (view != null)
			{
				contextView = view.gameObject;
			}
			if (firstContext == null)
			{
				firstContext = this;
			}
			addCoreComponents();
			instantiateCoreComponents();
			if (autoStartup)
			{
				MapOnce();
			}
		}

		/// <summary>The GameObject of the context's ContextView (null for a context built without a view).</summary>
		public object contextView { get; set; }

		/// <summary>Drops the root: the first context is removed as if its view was destroyed. The next context built becomes the root.</summary>
		public static void ResetFirstContext()
		{
			if (firstContext != null)
			{
				firstContext.OnRemove();
			}
			firstContext = null;
		}

		public virtual IContext Start()
		{
			MapOnce();
			if (!launched)
			{
				launched = true;
				Launch();
			}
			return this;
		}

		/// <summary>Sets the mapped context going; called once by Start, after the bindings are mapped.</summary>
		public virtual void Launch()
		{
		}

		public virtual void AddView(object view)
		{
		}

		public virtual void RemoveView(object view)
		{
		}

		/// <summary>Tears the context down; a removed first context clears <see cref="firstContext"/>.</summary>
		public virtual void OnRemove()
		{
			if (firstContext == this)
			{
				firstContext = null;
			}
		}

		/// <summary>Creates the binders (first step of construction).</summary>
		protected virtual void addCoreComponents()
		{
		}

		/// <summary>Binds what the binders need from the context itself (second step of construction).</summary>
		protected virtual void instantiateCoreComponents()
		{
		}

		/// <summary>The app's bindings; overridden by each concrete context. Runs once.</summary>
		protected virtual void mapBindings()
		{
		}

		/// <summary>Runs once, right after <see cref="mapBindings"/>.</summary>
		protected virtual void postBindings()
		{
		}

		private void MapOnce()
		{
			if (!mapped)
			{
				mapped = true;
				mapBindings();
				postBindings();
			}
		}
	}
}
