using strange.extensions.mediation.api;

namespace strange.extensions.context.api
{
	/// <summary>
	/// Defines the View component of a Context
	/// </summary>
	public interface IContextView: IView
    {
		/// <summary>
		/// Reference to the Context that this ContextView belongs to
		/// </summary>
        IContext context { get; set; }
    }
}
