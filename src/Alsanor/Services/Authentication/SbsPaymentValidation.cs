/*
 * Sends a Google Play receipt to the backend for validation and turns the answer into a
 * PaymentValidationResult. The public method passes the store to the private Validate, which
 * builds and sends the signed request. Network failures and unreadable answers come back as Error
 * instead of as exceptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Exceptions;
using Alsanor.Services.Core.Network;
using Alsanor.Services.PaymentValidation;

namespace Alsanor.Services.Authentication
{
	/// <summary>
	/// Asks the backend whether a store receipt is genuine: a signed POST
	/// /payments/{store}/validate with {"receipt","signature","tracking":{..}}, answered with
	/// {"result":"Success"|"Failure"}. Anything else, or no answer, is Error.
	/// </summary>
	public class SbsPaymentValidation
	{
		private readonly SbsNetworking _networking;

		public SbsPaymentValidation(SbsNetworking networking)
		{
			_networking = networking;
		}

		/// <summary>
		/// Blocking.
		/// </summary>
		public PaymentValidationResult ValidateGooglePlayReceipt(string receipt, string signature, Dictionary<string, string> trackingData)
		{
			return Validate(PaymentValidationStores.google, receipt, signature, trackingData);
		}

		private PaymentValidationResult Validate(PaymentValidationStores store, string receipt, string signature, Dictionary<string, string> trackingData)
		{
			var body = new Dictionary<string, object>();
			body["receipt"] = receipt;
			body["signature"] = signature;
			// A null trackingData is sent as an empty object, so the body always carries a
			// "tracking" object.
			body["tracking"] = trackingData ?? new Dictionary<string, string>();

			var request = new SbsRequest();
			request.Method = HttpMethod.POST;
			// The enum value's name forms the path segment, so google gives
			// "/payments/google/validate".
			request.Path = "/payments/" + store + "/validate";
			request.Body = Json.Serialize(body);
			request.UseSignature = true;

			try
			{
				SbsResponse response = _networking.SendRequest(request);
				IDictionary answer = response.HasError() ? null : response.ParseBody();
				if (answer != null && answer.Contains("result") && answer["result"] is string)
				{
					PaymentValidationResult result;
					// The parse is case-sensitive, so "success" in lowercase falls through to
					// Error.
					if (Enum.TryParse((string)answer["result"], out result))
					{
						return result;
					}
				}
				// This is reached both for error statuses and for a 2xx answer whose "result" is
				// missing, not a string or not an enum name.
				Debug.LogWarning("SBS: payment validation answered status " + (int)response.StatusCode);
			}
			catch (SbsNetworkingRequestFailedException e)
			{
				// Only this exception is caught; any other exception from the send reaches the
				// caller.
				Debug.LogWarning("SBS: payment validation failed: " + e.Message);
			}
			return PaymentValidationResult.Error;
		}
	}
}
