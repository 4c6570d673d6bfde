using System;

namespace Alsanor.Services.Core.Exceptions {
	/// <summary>
	/// This exception is thrown when signature checking failed
	/// </summary>
	public class SbsInvalidSignatureException : Exception {
		/// <summary>
		/// Carries a fixed message and no detail about which signature failed.
		/// </summary>
		public SbsInvalidSignatureException ()
			: base ("The expected signature was invalid"){}

	}
}
