namespace strange.extensions.mediation.api
{
	/// <summary>
	/// Lifecycle states of an IView
	/// </summary>
	public enum MediationEvent
	{
        /// <summary>
        /// IView has been created.
        /// </summary>
        AWAKE,

		/// <summary>
		/// IView is about to be destroyed.
		/// </summary>
		DESTROYED,

		/// <summary>
		/// Re-enabled. Analogous to a restart or life event.
		/// </summary>
		ENABLED,

		/// <summary>
		/// Disabled. Analogous to a pause or death event.
		/// </summary>
		DISABLED
	}
}
