using UnityEngine;

namespace strange.extensions.mediation.api
{
	/// <summary>
	/// Defines the middleman part of a view/mediator combo
	/// </summary>
	public interface IMediator
    {   
		/// <summary>
		/// Explicit way for a mediator to reference it's contextView's GameObject
		/// </summary>
		/// <value>The context view.</value>
		GameObject contextView{get;set;}

		/// <summary>
		/// Called when the contextView has been fully prepared and is ready to be registered with
		/// all dependencies injected via [Inject] injections
		/// 
		/// This initial check is to fail as early as possible should the contextView be unprepared.
		/// </summary>
		void PreRegister();

		/// <summary>
		/// Called when the contextView come into the existence.
		/// 
		/// This is the standard "first function to be called" within the life
		/// of a mediator. 
		/// </summary>
		void OnRegister();

		/// <summary>
		/// Called when the mediationBinder is about to destroy the view
		/// </summary>
		void OnRemove();
    }
}
