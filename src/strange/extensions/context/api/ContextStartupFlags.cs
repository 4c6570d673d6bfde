using System;

namespace strange.extensions.context.api
{
	/// <summary>
	/// Flags indicating behavior on Launch
	/// </summary>
	[Flags]
    public enum ContextStartupFlags
	{
		/// <summary>
		/// Default behavior: Launch mediationBinder -> init() -> bind mediationBinder -> instantiate view -> init view -> mapped() -> dispatch event
		/// </summary>
		AUTOMATIC = 0,
	    
		/// <summary>
		/// Launches but does not map the view i.e. Launch mediationBinder -> Init()
		/// View must be added manually
		/// </summary>
		MANUAL_MAPPING = 1,
	    
		/// <summary>
		/// Launches but does not map the view, init or mapped it i.e. Launch mediationBinder
		/// View and init must be started manually. Binder must be started manually
		/// </summary>
		MANUAL_LAUNCH = 2,
	}
}
