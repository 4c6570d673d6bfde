using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Promises;
using UnityEngine;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Exceptions;
using Alsanor.Services.Core.Network;
using Alsanor.Services.Extensions;

namespace Alsanor.Services.Authentication
{
	/// <summary>
	/// Makes the player a user of the backend. The first time, POST /users with the device's
	/// unique id registers a new user, and the answer {"user_id","device_id","password"} is kept in
	/// the credentials storage; afterwards the stored credentials are used. A signed GET
	/// /users/{user_id} then checks them: 200 means authenticated, 401/403 means the backend does
	/// not accept them and throws SbsInvalidSignatureException, as does a stored credentials file
	/// whose signature is wrong (the caller then clears the credentials and registers anew).
	/// </summary>
	public class SbsAuthentication
	{
		private readonly SbsCore _core;

		public SbsAuthentication(SbsCore core)
		{
			_core = core;
		}

		/// <summary>
		/// Blocking; true when the backend accepted the user.
		/// </summary>
		public bool Authenticate()
		{
			SbsCredentials credentials = _core.Credentials;
			if (credentials.user_id == null)
			{
				LoadStoredCredentials(credentials);
			}
			if (credentials.user_id == null && !Register(credentials))
			{
				return false;
			}
			return Verify(credentials);
		}

		/// <summary>
		/// Authenticate on a worker thread; a request that can't reach the backend is tried again,
		/// retryCount times at most, a second apart.
		/// </summary>
		public Promise<bool> AuthenticateAsync(int retryCount)
		{
			return Promise.WithAction(() =>
			{
				for (int attempt = 0; ; attempt++)
				{
					try
					{
						return Authenticate();
					}
					catch (SbsNetworkingRequestFailedException)
					{
						if (attempt >= retryCount)
						{
							throw;
						}
						Thread.Sleep(SbsNetworking.RETRY_REQUEST_TIMEOUT * 1000);
					}
				}
			});
		}

		private void LoadStoredCredentials(SbsCredentials credentials)
		{
			SbsCredentials stored = _core.CredentialsStorage.LoadCredentials();
			if (stored != null && stored.user_id != null && stored.password != null && stored.sbs_id == credentials.sbs_id)
			{
				credentials.user_id = stored.user_id;
				credentials.device_id = stored.device_id;
				credentials.password = stored.password;
				credentials.facebook_id = stored.facebook_id;
			}
		}

		private bool Register(SbsCredentials credentials)
		{
			var body = new Dictionary<string, object>();
			body["hardware_id"] = _core.UniqueDeviceId ?? string.Empty;

			var request = new SbsRequest();
			request.Method = HttpMethod.POST;
			request.Path = "/users";
			request.Body = Json.Serialize(body);

			SbsResponse response = _core.Networking.SendRequest(request);
			IDictionary answer = response.HasError() ? null : response.ParseBody();
			if (answer == null || !answer.Contains("user_id") || !answer.Contains("password"))
			{
				Debug.LogWarning("SBS: registering failed with status " + (int)response.StatusCode);
				return false;
			}
			credentials.user_id = answer["user_id"] as string;
			credentials.password = answer["password"] as string;
			credentials.device_id = answer.Contains("device_id") ? answer["device_id"] as string : null;
			_core.CredentialsStorage.SaveCredentials(credentials);
			return credentials.user_id != null && credentials.password != null;
		}

		private bool Verify(SbsCredentials credentials)
		{
			var request = new SbsRequest();
			request.Method = HttpMethod.GET;
			request.Path = "/users/" + System.Net.WebUtility.UrlEncode(credentials.user_id);
			request.UseSignature = true;

			SbsResponse response = _core.Networking.SendRequest(request);
			if (response.StatusCode.In(401, 403))
			{
				throw new SbsInvalidSignatureException();
			}
			if (response.HasError())
			{
				return false;
			}
			IDictionary answer = response.ParseBody();
			if (answer != null && answer.Contains("device_id") && answer["device_id"] is string)
			{
				credentials.device_id = (string)answer["device_id"];
			}
			return true;
		}
	}
}
