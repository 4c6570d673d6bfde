// Stand-in for StrangeIoC's View: a MonoBehaviour that registers with its context to be injected and mediated.
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
	/// <summary>
	/// A view. On Awake, and again on Start if that did not work yet, it registers with the
	/// context of the nearest ContextView up its transform hierarchy (or, with no ContextView
	/// above it, with <see cref="Context.firstContext"/>): the context injects it and adds its
	/// mediators. If the nearest ContextView has no context yet (its Awake has not run), the
	/// view waits for Start. On destroy its mediators get OnRemove. Deactivating changes nothing.
	/// </summary>
	public class View : MonoBehaviour, IView
	{
		private IContext registeredContext;

		public View()
		{
			requiresContext = true;
		}

		public bool requiresContext { get; set; }

		public bool registeredWithContext { get; set; }

		/// <summary>True: the view registers itself on Awake/Start.</summary>
		public virtual bool autoRegisterWithContext
		{
			get { return true; }
		}

		protected virtual void Awake()
		{
			if (autoRegisterWithContext && !registeredWithContext)
			{
				RegisterWithContext();
			}
		}

		protected virtual void Start()
		{
			if (autoRegisterWithContext && !registeredWithContext)
			{
				RegisterWithContext();
			}
		}

		protected virtual void OnDestroy()
		{
			if (registeredWithContext && registeredContext != null)
			{
				IContext context = registeredContext;
				registeredContext = null;
				registeredWithContext = false;
				context.RemoveView(this);
			}
		}

		/// <summary>Registers with the context found up the hierarchy, if there is one yet. Does nothing once registered.</summary>
		protected void RegisterWithContext()
		{
			if (registeredWithContext)
			{
				return;
			}
			IContext context = FindContext();
			if (context == null)
			{
				return;
			}
			registeredContext = context;
			registeredWithContext = true;
			context.AddView(this);
		}

		private IContext FindContext()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				var contextView = t.GetComponent<ContextView>();
				if (contextView != null)
				{
					return contextView.context;
				}
			}
			return Context.firstContext;
		}
	}
}
