using System;
using System.Security.Cryptography;
using System.Text;
using SimpleJSON;
using UnityEngine;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Exceptions;
using Alsanor.Services.Core.Network;
using Alsanor.Services.Core.Storage;
using Alsanor.Services.Extensions;

namespace Alsanor.Services.ConfigService
{
	/// <summary>
	/// Fetches the configs from the backend and reads them back. GET /configs answers one JSON
	/// object {name: config, ..}, signed by the backend: the header X-SBS-Config-Signature holds the
	/// base64 RSA signature of the body, X-SBS-Config-Signature-Algo its algorithm (SHA256withRSA
	/// or SHA1withRSA). Only a body whose signature verifies against the environment's public key
	/// (base64 SubjectPublicKeyInfo) is kept; it is checked again each time it is read from disk.
	/// Where no verified config holds a name, the bundled one (Resources/Configuration/{name}) is
	/// used if bundled configs are allowed.
	/// </summary>
	public class SbsConfigLoader
	{
		public enum FetchResult
		{
			/// <summary>
			/// New configs were fetched, verified and stored.
			/// </summary>
			Success,
			/// <summary>
			/// The backend has nothing newer (304).
			/// </summary>
			NotModified,
			/// <summary>
			/// The answer was unsigned or its signature did not verify; it was dropped.
			/// </summary>
			InvalidSignature,
			/// <summary>
			/// The backend answered with an error.
			/// </summary>
			Failed
		}

		public const string STORAGE_NAME = "Alsanor.Services.Configs";
		public const string CONFIGS_PATH = "/configs";
		public const string BUNDLED_FOLDER = "Configuration/";

		private const char ALGO_SEPARATOR = ' ';

		private readonly SbsCore _core;
		private readonly byte[] _publicKey;
		private readonly bool _useBundledConfigs;
		private readonly ISbsStorage _bundledStorage;
		private readonly object _lock = new object();

		private JSONNode _verifiedConfigs;
		private bool _verifiedConfigsRead;

		public SbsConfigLoader(SbsCore core, string publicKey, bool useBundledConfigs)
		{
			_core = core;
			_publicKey = Convert.FromBase64String(publicKey);
			_useBundledConfigs = useBundledConfigs;
			_bundledStorage = new SbsBundleAssetsStorage(BUNDLED_FOLDER);
		}

		/// <summary>
		/// Blocking. Throws SbsNetworkingRequestFailedException when the backend can't be reached.
		/// </summary>
		public FetchResult Fetch()
		{
			var request = new SbsRequest();
			request.Method = HttpMethod.GET;
			request.Path = CONFIGS_PATH;

			SbsResponse response = _core.Networking.SendRequest(request);
			if (response.StatusCode.Is(304))
			{
				return FetchResult.NotModified;
			}
			if (response.HasError() || string.IsNullOrEmpty(response.Body))
			{
				return FetchResult.Failed;
			}
			if (!IsSignatureValid(response.Body, response.SignatureAlgo, response.Signature))
			{
				Debug.LogWarning("SBS: the fetched configs are not signed with the environment's key; they are dropped");
				return FetchResult.InvalidSignature;
			}
			lock (_lock)
			{
				var metaData = new SbsMetaData(SbsDataHelper.FORMAT_VERSION_NOT_SET);
				metaData.Signature = response.SignatureAlgo + ALGO_SEPARATOR + response.Signature;
				_core.Storage.Save(STORAGE_NAME, new SbsRichData(response.Body, metaData));
				_verifiedConfigsRead = false;
			}
			return FetchResult.Success;
		}

		/// <summary>
		/// The config's JSON: the verified fetched one, else the bundled one; null if there is
		/// none. Throws SbsConfigNotFoundException when bundled configs are not allowed and the
		/// stored configs fail their signature check.
		/// </summary>
		public JSONNode Load(string name)
		{
			JSONNode configs = GetVerifiedConfigs(name);
			if (configs != null && configs[name] != null)
			{
				return configs[name];
			}
			if (!_useBundledConfigs)
			{
				return null;
			}
			SbsRichData bundled = _bundledStorage.Load(name);
			if (bundled == null || string.IsNullOrEmpty(bundled.Data))
			{
				return null;
			}
			return JSON.Parse(bundled.Data);
		}

		private JSONNode GetVerifiedConfigs(string name)
		{
			lock (_lock)
			{
				if (_verifiedConfigsRead)
				{
					return _verifiedConfigs;
				}
				_verifiedConfigsRead = true;
				_verifiedConfigs = null;

				SbsRichData stored = _core.Storage.Load(STORAGE_NAME);
				if (stored == null)
				{
					return null;
				}
				string algo = null;
				string signature = null;
				if (stored.Signature != null)
				{
					int separator = stored.Signature.IndexOf(ALGO_SEPARATOR);
					if (separator > 0)
					{
						algo = stored.Signature.Substring(0, separator);
						signature = stored.Signature.Substring(separator + 1);
					}
				}
				if (!IsSignatureValid(stored.Data, algo, signature))
				{
					Debug.LogWarning("SBS: the stored configs have an invalid signature; they are deleted");
					_core.Storage.Delete(STORAGE_NAME);
					if (!_useBundledConfigs)
					{
						_verifiedConfigsRead = false;
						throw new SbsConfigNotFoundException(name);
					}
					return null;
				}
				_verifiedConfigs = JSON.Parse(stored.Data);
				return _verifiedConfigs;
			}
		}

		/// <summary>
		/// RSA PKCS#1 v1.5 over the UTF-8 bytes of the body.
		/// </summary>
		private bool IsSignatureValid(string body, string algo, string signature)
		{
			if (string.IsNullOrEmpty(signature) || string.IsNullOrEmpty(algo))
			{
				return false;
			}
			HashAlgorithmName hash;
			if (algo == "SHA256withRSA")
			{
				hash = HashAlgorithmName.SHA256;
			}
			else if (algo == "SHA1withRSA")
			{
				hash = HashAlgorithmName.SHA1;
			}
			else
			{
				return false;
			}
			try
			{
				using (RSA rsa = RSA.Create())
				{
					int read;
					rsa.ImportSubjectPublicKeyInfo(_publicKey, out read);
					return rsa.VerifyData(Encoding.UTF8.GetBytes(body), Convert.FromBase64String(signature), hash, RSASignaturePadding.Pkcs1);
				}
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
