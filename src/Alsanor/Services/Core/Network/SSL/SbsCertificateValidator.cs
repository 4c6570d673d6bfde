/*
 * Accepts a certificate only when both its issuer and subject strings contain fixed common-name
 * substrings, compared ordinally and case-sensitively.
 */
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Alsanor.Services.Core.Network.SSL{
	public class SbsCertificateValidator : ISbsCertificateValidator {
		public SbsCertificateValidator(){
		}

		public bool IsCertificateValid(X509Certificate certificate){
			bool issuerOk = certificate.Issuer.Contains("CN=RapidSSL CA");
			
			bool subjectOk = certificate.Subject.Contains("CN=*.sbs.example");

			return issuerOk && subjectOk;
		}
	}
}
