using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using Alsanor.Services.Extensions;
using Alsanor.Services.Core.Exceptions;

namespace Alsanor.Services.Core.Network {
	public class SbsNetworking : ISbsNetworking {

		/// <summary>
		/// Maximum number of retries used by SbsNetworking.
		/// </summary>
		public const int MAX_RETRIES = 3;

		/// <summary>
		/// Time in seconds to wait befor retrying a request.
		/// </summary>
		public const int RETRY_REQUEST_TIMEOUT = 1;

		/// <summary>
		/// Default request timeout.
		/// </summary>
		public const int REQUEST_TIMEOUT_DEFAULT = 60;

		#region Constructor
        /// <summary>
        /// Constructing an instance resets the process-wide default proxy from the device settings.
        /// </summary>
        public SbsNetworking(SbsCredentials credentials, SbsEtags etags, SbsSigningHandler signingHandler) {
			Credentials = credentials;
			SigningHandler = signingHandler;
			ETags = etags;
			HttpAdapter = new SbsToHttpAdapter();
			SbsNativeProxy.SetGlobalDefaultProxy();
		}

		#endregion

		#region API
		public static string REQUEST_HOST_DEFAULT = "api.sbs.example";
		public static string REQUEST_PROTOCOL_DEFAULT = "https";

		public SbsCredentials Credentials { get; private set; }
		public SbsSigningHandler SigningHandler { get; private set; }
		public SbsEtags ETags { get; private set; }
		public SbsToHttpAdapter HttpAdapter { get; private set; }

		/// <summary>
		/// Send runs at least once. ShouldRetry sees the count before the increment, and 0 through
		/// 3 pass the MAX_RETRIES check, so at most 5 sends happen. The last response is returned
		/// even if it still has a retry status. Exceptions from Send are not retried.
		/// </summary>
		public virtual SbsResponse SendRequest(SbsRequest sbsRequest) {

			SbsResponse sbsResponse = null;
			int numberRetries = 0;
			do {
				sbsResponse = Send(sbsRequest);
			}while (ShouldRetry(sbsResponse, numberRetries++));

			if (sbsResponse == null) {
				throw new SbsNetworkingRequestFailedException("Could not create SbsResponse");
			}
				
			return sbsResponse;
		}

		/// <summary>
		/// Stores an etag for the given path, if there was an etag in the SbsResponse
		/// </summary>
		/// <param name="path"></param>
		/// <param name="sbsResponse"></param>
		public void PersistEtag(string path, SbsResponse sbsResponse) {
			// Saves the whole store each time a tag is set; a response without an ETag leaves the
			// stored tag untouched.
			if (sbsResponse.ETag != null) {
				ETags.SetEtagForPath(path, sbsResponse.ETag);
				ETags.Save();
			}
		}

		public virtual string GetEtagForPath(string path) {
			return ETags.GetEtagForPath(path);
		}

		#endregion

		#region internals

		/// <summary>
		/// A null response is never retried. numberRetries is one less than the number of attempts
		/// made so far.
		/// </summary>
		private bool ShouldRetry (SbsResponse sbsResponse, int numberRetries){
			return sbsResponse != null && (sbsResponse.StatusCode.In(500, 503) && !(numberRetries > MAX_RETRIES));
		}

		/// <summary>
		/// Headers, signature and ETag are applied again on every attempt, so each retry is signed
		/// again.
		/// </summary>
		private SbsResponse Send(SbsRequest sbsRequest) {
			HttpWebRequest webReq = null;
			HttpWebResponse webResponse = null;

			SbsResponse sbsResponse = null;
			try {
				NormalizeRequest(sbsRequest);
				AddETag(sbsRequest);

				webReq = HttpAdapter.BuildHttpRequest(sbsRequest);

				webResponse = webReq.GetResponse() as HttpWebResponse;
				sbsResponse = HttpAdapter.BuildSbsResponse(webResponse);
				PersistEtag(sbsRequest.Path, sbsResponse);
			} catch (WebException ex) {
				HttpWebResponse exResponse = ex.Response as HttpWebResponse;
				if (exResponse != null) {
					sbsResponse = HttpAdapter.BuildSbsResponse(exResponse);

					// Of the error responses, only 428 and 412 have their ETag stored; other
					// errors keep the previous tag.
					if(exResponse.StatusCode.Is(428) || exResponse.StatusCode.Is(412)) {
						PersistEtag (sbsRequest.Path, sbsResponse);
					}
				} else {
					// A WebException with no HTTP response, such as a failed connection, ends the
					// request without a retry.
					throw new SbsNetworkingRequestFailedException(ex.Message);
				}
			} catch (Exception ex) {
				// Any other failure, including one from signing or request building, is wrapped
				// with its message only.
				throw new SbsNetworkingRequestFailedException(ex.Message);
			}


			return sbsResponse;
		}

		private SbsRequest NormalizeRequest(SbsRequest sbsRequest) {
			// Make sure the backend is informed about the client.
			if(!sbsRequest.Headers.ContainsKey("X-SBS-ID")) {
				// An X-SBS-ID already set by the caller is kept. This runs before signing, so the
				// header is present when SignRequest is called.
				sbsRequest.Headers.Add("X-SBS-ID", Credentials.sbs_id);
			}

			//sign request if it has to be signed
			if (sbsRequest.UseSignature) {
				SigningHandler.SignRequest(sbsRequest, Credentials);
			}
			return sbsRequest;
		}

		/// <summary>
		///	Shall add an ETag to an SbsRequest before it gets send to the sbs backend.
		/// The ETAG is the hash which the sbs server returns after the first request.
		/// With this hash, the sbs server doesnt have to send the resource again, if its not updated
		/// </summary>
		/// <param name="sbsRequest"></param>
		private void AddETag(SbsRequest sbsRequest) {
			// With no stored tag, any ETag already on the request is left as it is.
			String etag = GetEtagForPath(sbsRequest.Path);
			if (etag != null) {
				sbsRequest.ETag = etag;
			}	
		}

		#endregion
	}
}
