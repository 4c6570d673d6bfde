using System;

namespace Alsanor.Services.Core.Exceptions {
	/// <summary>
	/// This exception is thrown when a specific configuration is requested from the SbsApi, but that configuration failed to 
	/// load, or the signature is incorrect
	/// </summary>
	public class SbsConfigNotFoundException : Exception {
		/// <summary>
		/// One exception covers both a missing config and a bad local signature; the message does
		/// not say which.
		/// </summary>
		public SbsConfigNotFoundException (string configName)
			: base (string.Format("The configuration {0} could not be loaded. It either does not exist, or the local version has an invalid signature", configName)){}

	}
}
