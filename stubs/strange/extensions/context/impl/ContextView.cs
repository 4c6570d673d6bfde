// Stand-in for StrangeIoC's ContextView: the MonoBehaviour at the top of a scene that owns its context.
using strange.extensions.context.api;
using UnityEngine;

namespace strange.extensions.context.impl
{
	/// <summary>
	/// The MonoBehaviour that owns a context (subclasses build it in their own Awake and call
	/// Start). Views below it in the hierarchy register with its context. Destroying it removes
	/// the context: its command bindings and its own injection bindings go, and if it was the
	/// first context, <see cref="Context.firstContext"/> is cleared.
	/// </summary>
	public class ContextView : MonoBehaviour, IContextView
	{
		public ContextView()
		{
		}

		public IContext context { get; set; }

		public bool requiresContext { get; set; }

		public bool registeredWithContext { get; set; }

		/// <summary>False: a ContextView is not mediated.</summary>
		public bool autoRegisterWithContext
		{
			get { return false; }
		}

		protected virtual void OnDestroy()
		{
			if (context != null)
			{
				context.OnRemove();
			}
		}
	}
}
