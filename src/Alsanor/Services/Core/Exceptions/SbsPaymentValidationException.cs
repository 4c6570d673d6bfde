using System;

namespace Alsanor.Services.Core.Exceptions {
	/// <summary>
	/// This exception gets thrown when Validation of a transaction was not successfull
	/// </summary>
	public class SbsPaymentValidationException : Exception {
		/// <summary>
		/// The message comes entirely from the caller.
		/// </summary>
		public SbsPaymentValidationException(string errorMessage)
			: base(errorMessage){}
	}
}
