// Stand-in for StrangeIoC's context interface: one part of the app with its own bindings.
namespace strange.extensions.context.api
{
	/// <summary>
	/// One part of the app (the root, or a scene) with its own bindings, views and mediators.
	/// </summary>
	public interface IContext
	{
		/// <summary>Maps the bindings if that has not happened yet, then launches (once). Returns the context.</summary>
		IContext Start();

		/// <summary>The hook that sets the mapped app going (called by Start).</summary>
		void Launch();

		/// <summary>The GameObject of the context's ContextView.</summary>
		object contextView { get; set; }

		/// <summary>Injects a view and gives it its mediators.</summary>
		void AddView(object view);

		/// <summary>Removes a view's mediators.</summary>
		void RemoveView(object view);

		/// <summary>Tears the context down (its ContextView is being destroyed).</summary>
		void OnRemove();
	}
}
