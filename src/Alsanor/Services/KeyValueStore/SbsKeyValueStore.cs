using System.Net;
using Promises;
using UnityEngine;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Exceptions;
using Alsanor.Services.Core.Network;
using Alsanor.Services.Extensions;

namespace Alsanor.Services.KeyValueStore
{
	/// <summary>
	/// The user's buckets on the backend. A bucket is read with a signed GET and written with a
	/// signed PUT of /users/{user_id}/kvs/{bucket}; the body both ways is
	/// {"data":&lt;json&gt;,"format_version":n}. When a write is refused because the server holds
	/// another version (412, or 428 for a write without If-Match), the server's copy from the
	/// answer is merged with the merge handler and the result is written again.
	/// </summary>
	public class SbsKeyValueStore : ISbsKeyValueStore
	{
		/// <summary>
		/// Writes tried after a conflict before giving up.
		/// </summary>
		private const int MAX_MERGES = 3;

		private readonly SbsNetworking _networking;
		private readonly SbsCredentials _credentials;

		public SbsKeyValueStore(SbsNetworking networking, SbsCredentials credentials)
		{
			_networking = networking;
			_credentials = credentials;
		}

		/// <summary>
		/// Null when the bucket does not exist. Throws SbsNetworkingRequestFailedException when the
		/// user is not authenticated yet or the backend fails.
		/// </summary>
		public ISbsData ReadFromBucket(string bucket, string sbsUserId = null)
		{
			string userId = sbsUserId ?? _credentials.user_id;
			if (userId == null)
			{
				throw new SbsNetworkingRequestFailedException("Not authenticated: cannot read bucket " + bucket);
			}
			var request = new SbsRequest();
			request.Method = HttpMethod.GET;
			request.Path = GetPath(userId, bucket);
			request.UseSignature = true;

			SbsResponse response = _networking.SendRequest(request);
			if (response.StatusCode.Is(404))
			{
				return null;
			}
			if (response.HasError() || string.IsNullOrEmpty(response.Body))
			{
				throw new SbsNetworkingRequestFailedException(string.Format("Reading bucket {0} failed with status {1}", bucket, (int)response.StatusCode));
			}
			return SbsDataHelper.TryCreateFromJson(response.Body);
		}

		public Promise<ISbsData> ReadFromBucketAsync(string bucket, string sbsUserId = null)
		{
			return Promise.WithAction(() => ReadFromBucket(bucket, sbsUserId));
		}

		/// <summary>
		/// Returns false when the user is not authenticated yet, the backend can't be reached or
		/// refuses the write.
		/// </summary>
		public bool WriteJsonToBucket(string bucket, string json, int formatVersion, SbsMergeHandler mergeHandler)
		{
			return Write(bucket, new SbsRichData(json, formatVersion), mergeHandler);
		}

		/// <summary>
		/// Stores plain text: it is written as a JSON string.
		/// </summary>
		public bool WriteToBucket(string bucket, string data, int formatVersion, SbsMergeHandler mergeHandler)
		{
			return Write(bucket, new SbsRichData(SbsDataHelper.ConvertStringToLiteral(data), formatVersion), mergeHandler);
		}

		public Promise<bool> WriteJsonToBucketAsync(string bucket, string json, int formatVersion, SbsMergeHandler mergeHandler)
		{
			return Promise.WithAction(() => WriteJsonToBucket(bucket, json, formatVersion, mergeHandler));
		}

		public Promise<bool> WriteToBucketAsync(string bucket, string data, int formatVersion, SbsMergeHandler mergeHandler)
		{
			return Promise.WithAction(() => WriteToBucket(bucket, data, formatVersion, mergeHandler));
		}

		private bool Write(string bucket, SbsRichData data, SbsMergeHandler mergeHandler)
		{
			if (_credentials.user_id == null)
			{
				Debug.LogWarning("SbsKeyValueStore: not authenticated, bucket " + bucket + " not written");
				return false;
			}
			for (int attempt = 0; attempt <= MAX_MERGES; attempt++)
			{
				var request = new SbsRequest();
				request.Method = HttpMethod.PUT;
				request.Path = GetPath(_credentials.user_id, bucket);
				request.Body = string.Format("{{\"data\":{0},\"format_version\":{1}}}", data.Data, data.FormatVersion);
				request.UseSignature = true;

				SbsResponse response;
				try
				{
					response = _networking.SendRequest(request);
				}
				catch (SbsNetworkingRequestFailedException e)
				{
					Debug.LogWarning("SbsKeyValueStore: writing bucket " + bucket + " failed: " + e.Message);
					return false;
				}

				if (!response.HasError())
				{
					return true;
				}
				if (!response.StatusCode.In(412, 428) || mergeHandler == null || string.IsNullOrEmpty(response.Body))
				{
					return false;
				}
				ISbsData serverData = SbsDataHelper.TryCreateFromJson(response.Body);
				if (serverData == null)
				{
					return false;
				}
				// The ETag of the refused write was kept by the networking, so the next PUT
				// names the server's version.
				ISbsData merged = mergeHandler(data, serverData);
				if (merged == null)
				{
					return false;
				}
				data = new SbsRichData(merged.Data, merged.FormatVersion);
			}
			return false;
		}

		private static string GetPath(string userId, string bucket)
		{
			return string.Format("/users/{0}/kvs/{1}", WebUtility.UrlEncode(userId), WebUtility.UrlEncode(bucket));
		}
	}
}
