// Stand-in for StrangeIoC's Mediator: the MonoBehaviour added beside a view to connect it to the app.
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
	/// <summary>
	/// Added to a view's GameObject when the view registers; injected (with the view), then
	/// PreRegister and OnRegister are called. OnRemove is called when the view is destroyed.
	/// </summary>
	public class Mediator : MonoBehaviour, IMediator
	{
		/// <summary>The GameObject of the context's ContextView.</summary>
		public GameObject contextView { get; set; }

		public virtual void PreRegister()
		{
		}

		public virtual void OnRegister()
		{
		}

		public virtual void OnRemove()
		{
		}
	}
}
