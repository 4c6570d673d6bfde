/*
 * Keeps the game authenticated with SBS from a Unity component. Each frame, while not
 * authenticated, Update starts at most one attempt per ten-second window. Authenticate sets the
 * state to Authenticating and handles the async result on the main thread, where the handlers set
 * Authenticated or NotAuthenticated. An invalid-signature error calls Reset, which clears the
 * stored credentials and etags and authenticates again at once.
 */
namespace Alsanor.HiddenGame.Service.Configuration
{
	using SBS = Alsanor.Services.SBS;

	using System;
	using UnityEngine;
	using Promises;

	using AlsanorDebug = Alsanor.Core.AlsanorDebug;
    using Alsanor.Services.Core.Exceptions;

	public class SbsCoreService : MonoBehaviour, ISbsCoreService
	{
		private const float AUTHENTICAT_RETRY_INTERVALL = 10f;
		private const float SYNC_USER_TIMEOUT = 30f;

		float _nextAuthenticate = float.MaxValue;

		public AuthState state { get; private set; }

		private void Awake()
		{
			state = AuthState.NotAuthenticated;
			// Set just below the current time so the first Update call starts authenticating right
			// away.
			_nextAuthenticate = Time.time - 1f;
		}

		private void Update()
		{
			float t = Time.time;
			if (state != AuthState.Authenticated && t > _nextAuthenticate)
			{
				if (state != AuthState.Authenticating)
				{
					Authenticate();
				}
				// Moves the window forward even while a request is pending; for example, with an
				// attempt started at t=2, the next check comes after t=12.
				_nextAuthenticate = t + AUTHENTICAT_RETRY_INTERVALL;
			}
		}

		/// <summary>
		/// Performs SBS authentication. Does nothing if already authenticated or authentication is in progress.
		/// </summary>
		private void Authenticate()
		{
			if (state == AuthState.Authenticated || state == AuthState.Authenticating) return;
			state = AuthState.Authenticating;
			var retryCount = 5;
			SBS.Authentication.AuthenticateAsync(retryCount)
				.QueueOnMainThread(HandleAuthentificatePromiseFulfilled, HandleAuthentificatePromiseFailed);
		}

		private void HandleAuthentificatePromiseFulfilled(bool success)
		{
			state = success ? AuthState.Authenticated : AuthState.NotAuthenticated;
			if (success)
			{
                SBS.ErrorTracking.AddSbsCredentialData(SBS.Credentials.user_id, SBS.Credentials.device_id);
                Alsanor.Tracking.Tracking.sbsUserId = SBS.Credentials.user_id;
                AlsanorDebug.LogFormatted("SBS : AUTHENTICATION SUCCESSFUL [USER_ID = {0}, DEVICE_ID = {1}]", SBS.Credentials.user_id, SBS.Credentials.device_id);
            }
			else
			{
				AlsanorDebug.Log("SBS : AUTHENTICATION FAILED");
			}
		}

		private void HandleAuthentificatePromiseFailed(Exception error)
		{
			state = AuthState.NotAuthenticated;
			AlsanorDebug.Log("SBS : AUTHENTICATION ERROR " + error.Message);
			if (error is SbsInvalidSignatureException)
			{
				AlsanorDebug.Log("SBS : RESETTING");
				Reset();
			}
		}

        public void Reset()
        {
            SBS.ResetEtags();
            SBS.ClearCredentials();
            // Clearing the state first lets Authenticate proceed even if it was Authenticated or
            // Authenticating before.
            state = AuthState.NotAuthenticated;
            Authenticate();
        }
    }
}
