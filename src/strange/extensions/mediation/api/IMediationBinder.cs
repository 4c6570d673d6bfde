using UnityEngine;
using strange.framework.api;

namespace strange.extensions.mediation.api
{
	/// <summary>
	/// A binder to associate views with their mediators.
	/// </summary>
	public interface IMediationBinder : IBinder
	{
		/// <summary>
		/// Call to trigger a change in an IView's mediation process.
		/// </summary>
		/// <param name="evt">The change to incite. For example, <code>{MediationEvent.AWAKE}</code></param>
		/// <param name="view">The target view, existing, but which may or may not ultimately have been mediated.</param>
		void Trigger(MediationEvent evt, IView view);

		/// <summary>
		/// Bind a view type to its mediator.
		/// </summary>
		/// <typeparam name="T">The view type.</typeparam>
		new IMediationBinding Bind<T>();

		/// <summary>
		/// Bind a key to its mediator.
		/// </summary>
		/// <param name="value">The key to bind.</param>
		new IMediationBinding Bind(object value);

		/// <summary>
		/// Bind a MonoBehaviour view type to its mediator.
		/// </summary>
		/// <typeparam name="T">The view type.</typeparam>
		IMediationBinding BindView<T>() where T : MonoBehaviour;
	}
}
