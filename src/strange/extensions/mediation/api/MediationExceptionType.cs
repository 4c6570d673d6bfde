namespace strange.extensions.mediation.api
{
	/// <summary>
	/// Exceptions arising from Mediation that might be considered developer error.
	/// </summary>
	public enum MediationExceptionType
	{
	    /// <summary>
	    /// Mediation issued before Context started
	    /// </summary>
		NO_CONTEXT,
	    /// <summary>
	    /// Continues pushing executable to stack ( see MediationBinder.RetrieveMediator)
	    /// </summary>
		MEDIATOR_VIEW_STACK_OVERFLOW,
	    /// <summary>
	    /// View has no mediator
	    /// </summary>
		NULL_MEDIATOR,
	    /// <summary>
	    /// @see ImplicitMediationBinding
	    /// </summary>
		IMPLICIT_BINDING_MEDIATOR_TYPE_IS_NULL,
	    /// <summary>
	    /// @see ImplicitMediationBinding
	    /// </summary>
		IMPLICIT_BINDING_VIEW_TYPE_IS_NULL,
		/// <summary>
		/// Mediator view type not assinable from binding view type
		/// </summary>
        VIEW_NOT_ASSIGNABLE
	}
}
