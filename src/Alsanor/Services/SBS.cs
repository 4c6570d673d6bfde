/*
 * Static entry point that owns one SbsCore and creates each service lazily, on its first access.
 * Each service gets either the whole core or only the parts it needs. Init must run before any
 * property or reset method is used, because they all use _core, which stays null until Init. Init
 * also records the persistent data path and the id of the calling thread. The cached stores use
 * that path for their files, and IsMainthread compares against that thread id.
 */
using UnityEngine;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Storage;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Network;
using Alsanor.Services.Core.Network.SSL;
using Alsanor.Services.KeyValueStore;
using Alsanor.Services.ConfigService;
using Alsanor.Services.ErrorTracking;
using Alsanor.Services.Authentication;
using Alsanor.Services.Facebook;
using Alsanor.Services.PaymentValidation;
using Alsanor.Services.OpenGraphRelay;
using System.Threading;

namespace Alsanor.Services
{

	public static class SBS
    {
		private static SbsCore _core;
		private static string _applicationDataPath;
		/// <summary>
		/// Managed id of the thread that made the first Init call.
		/// </summary>
		private static int _mainThreadId;
		private static SbsAuthentication _authentication;
		private static SbsFacebook _facebook;
		private static SbsPaymentValidation _paymentValidation;
        private static SbsOpenGraphRelay _openGraphRelay;
		private static SbsKeyValueStore _keyValueStore;
		private static SbsConfigService _configService;
		private static SbsCachedKeyValueStore _cachedKeyValueStore;
		private static SbsSignedCachedKeyValueStore _signedCachedKeyValueStore;
		private static SbsErrorTracking _errorTracking;

        public static SbsCredentials Credentials
        {
            get { return _core.Credentials;}
        }

		/// <summary>
		/// Before Init the stored id is 0, which no managed thread has, so this is false until Init
		/// runs.
		/// </summary>
		public static bool IsMainthread
        {
            get{ return(Thread.CurrentThread.ManagedThreadId == _mainThreadId);}
        }

        /// <summary>
        /// Only the first call does anything; later calls leave the existing core and credentials
        /// as they are, even if they pass a different game id.
        /// </summary>
        public static void Init(string sbsGameId)
        {
            if (_core == null) 
			{
				_applicationDataPath = Application.persistentDataPath;
				_mainThreadId = Thread.CurrentThread.ManagedThreadId;
				_core = new SbsCore(
                    new SbsFileStorage(_applicationDataPath),
                    new SbsCertificateValidator()
                );
                // The game id stored here is also read later as the hashing key for
                // SignedCachedKeyValueStore.
                _core.Credentials.sbs_id = sbsGameId;
				_core.UniqueDeviceId = Device.Id.uniqueIdentifier;	
            }
        }
		
        public static void ResetEtags()
        {
            _core.ETags.Delete();
        }

        public static void ClearCredentials()
        {
            // Removes only the entry stored under this fixed key from the core's credentials
            // storage.
            _core.CredentialsStorage.Delete("Alsanor.Sbs.Credentials");
        }
		
        public static SbsAuthentication Authentication
        {
			get
			{
				if(_authentication == null) 
				{
					_authentication = new SbsAuthentication(_core);
				}
				return _authentication;
			}
        }
		
		public static SbsFacebook Facebook
        {
			get
			{
				if(_facebook == null) 
				{
					_facebook = new  SbsFacebook(_core);
				}
				return _facebook;
			}
        }
        
		public static SbsPaymentValidation PaymentValidation
        {
			get
			{
				if(_paymentValidation == null) 
				{
					_paymentValidation = CreatePaymentValidation();
				}
				return _paymentValidation;
			}
        }
		
		public static SbsOpenGraphRelay OpenGraphRelay
        {
			get
			{
				if(_openGraphRelay == null) 
				{
					_openGraphRelay = CreateOpenGraphRelay();
				}
				return _openGraphRelay;
			}
        }
		
		public static SbsKeyValueStore KeyValueStore
        {
			get
			{
				if(_keyValueStore == null) 
				{
					_keyValueStore = CreateKeyValueStore();
				}
				return _keyValueStore;
			}
        }
		
		public static SbsConfigService ConfigService
        {
			get
			{
				if(_configService == null) 
				{
					_configService = CreateConfigService();
				}
				return _configService;
			}
        }
		
		/// <summary>
		/// Uses the shared KeyValueStore, creating it if needed, and keeps its cache under the data
		/// path recorded in Init.
		/// </summary>
		public static SbsCachedKeyValueStore CachedKeyValueStore
        {
			get
			{
				if(_cachedKeyValueStore == null) 
				{
					_cachedKeyValueStore = new SbsCachedKeyValueStore(KeyValueStore, _applicationDataPath);
				}
				return _cachedKeyValueStore;
			}
        }
		
		/// <summary>
		/// The hashing key is read from sbs_id once, when the store is created; changing sbs_id
		/// later does not affect an instance that already exists.
		/// </summary>
		public static SbsSignedCachedKeyValueStore SignedCachedKeyValueStore
        {
			get
			{
				if(_signedCachedKeyValueStore == null) 
				{
					_signedCachedKeyValueStore = new SbsSignedCachedKeyValueStore(KeyValueStore, _applicationDataPath, _core.Credentials.sbs_id);
				}
				return _signedCachedKeyValueStore;
			}
        }
		
		public static SbsErrorTracking ErrorTracking
        {
			get
			{
				if(_errorTracking == null) 
				{
					_errorTracking = CreateErrorTracking();
				}
				return _errorTracking;
			}
        }
		
		/// <summary>
		/// The key-value store gets only networking and credentials, and payment validation gets
		/// only networking; the config, relay and error-tracking services get the whole core.
		/// </summary>
		private static SbsKeyValueStore CreateKeyValueStore()
		{
			return new SbsKeyValueStore(
                _core.Networking,
                _core.Credentials
				);	
		}
		
		private static SbsConfigService CreateConfigService()
		{
			return new SbsConfigService(
                _core
				);	
		}
		
		private static SbsPaymentValidation CreatePaymentValidation()
		{
			return new SbsPaymentValidation(
                _core.Networking
            );
		}
		
        private static SbsOpenGraphRelay CreateOpenGraphRelay()
        {
            return new SbsOpenGraphRelay(
                _core
            );
        }
		
		private static SbsErrorTracking CreateErrorTracking()
		{
			return new SbsErrorTracking(
                _core
            );
		}
		
	}
}
