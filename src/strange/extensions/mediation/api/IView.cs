namespace strange.extensions.mediation.api
{
	/// <summary>
	/// MonoBehavior views should implement this.
	/// 
	/// In some cases you'll want to interact with a View prior to registration with an
	/// IContext. In that case, set requiresContext to false.
	/// 
	/// In cases where your View stands alone, the view may register itself by returning true
	/// from autoRegisterWithContext.
	/// </summary>
	public interface IView
	{
		/// <summary>
		/// Any inheriting Context can set this to true to instruct Views not to register until provided with
		/// a Context instance.
		/// </summary>
		/// <value><c>true</c> if requires Context; otherwise, <c>false</c>.</value>
		bool requiresContext {get;set;}
        /// <summary>
        /// Has a setter so the registration state can be recorded; autoRegisterWithContext below is
        /// read-only.
        /// </summary>
        bool registeredWithContext { get; set; }
        bool autoRegisterWithContext { get; }

    }
}
