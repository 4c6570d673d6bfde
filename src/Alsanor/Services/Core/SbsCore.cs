/*
 * Builds and wires the shared service objects in dependency order. The signed storage wraps the
 * plain storage, and the ETag cache persists through the signed storage. Networking receives the
 * credentials, ETags and signing handler created just before it. The constructor also replaces the
 * process-wide ServicePointManager certificate callback, so the validator from the most recently
 * constructed instance judges every HttpWebRequest in the process.
 */
using UnityEngine;
using System.Security.Cryptography.X509Certificates;
using Alsanor.Services.Core.Storage;
using Alsanor.Services.Core.Network;

namespace Alsanor.Services.Core
{
	/// Holds all required services for all SBS classes.
	public class SbsCore 
	{		
		public const string HASHING_KEY = "HASHING_KEY_PLACEHOLDER";
		
		
		public SbsCore(ISbsStorage storage, Network.SSL.ISbsCertificateValidator certificateValidator)
		{
			Storage = storage;
			SignedStorage = new SbsSignedStorage(Storage, HASHING_KEY);
	        CertificateValidator = certificateValidator;
	        Credentials = new SbsCredentials();
	        SigningHandler = new SbsSigningHandler();
			// This must follow the SignedStorage assignment, because the ETag cache is saved
			// through it.
			ETags = new SbsEtags(SignedStorage);
			CredentialsStorage = new SbsCredentialsStorage(Storage, null);
			Networking = new SbsNetworking(Credentials, ETags, SigningHandler);
			
			// The callback ignores the chain and errors arguments and decides only from the
			// certificate.
			System.Net.ServicePointManager.ServerCertificateValidationCallback = 
				(sender, certificate, chain, errors) => certificateValidator.IsCertificateValid(certificate);
		}
		
		/// <summary>
		/// The default setup uses file storage under Unity's persistent data folder together with
		/// the standard certificate validator.
		/// </summary>
		public SbsCore() : this(new SbsFileStorage(Application.persistentDataPath), new Network.SSL.SbsCertificateValidator())
		{
		}
		
        public SbsCredentials Credentials { get; set; }
        public SbsNetworking Networking { get; set; }
		public ISbsStorage Storage { get; set; }
		public ISbsStorage SignedStorage { get; set; }
		public SbsCredentialsStorage CredentialsStorage { get; set; }
		public SbsEtags ETags { get; set; }
        public SbsSigningHandler SigningHandler { get; set; }
        public Network.SSL.ISbsCertificateValidator CertificateValidator { get; set; }
		/// <summary>
		/// The constructors never set this, so it stays null until a caller assigns it.
		/// </summary>
		public string UniqueDeviceId { get; set; }
	}
}
