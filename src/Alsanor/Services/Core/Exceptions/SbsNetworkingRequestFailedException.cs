using System;

namespace Alsanor.Services.Core.Exceptions {
	/// <summary>
	/// This exception is thrown when a request to the server failed
	/// </summary>
	public class SbsNetworkingRequestFailedException : Exception {
		/// <summary>
		/// SbsNetworking raises this with only the message of the caught exception, not the
		/// exception itself.
		/// </summary>
		public SbsNetworkingRequestFailedException (string errorMessage)
			: base (errorMessage){}
	}
}
