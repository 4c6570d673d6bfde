using System;
using System.Security.Cryptography;
using System.Text;
using Alsanor.Services.Core.Exceptions;

namespace Alsanor.Services.Core.Network
{
	/// <summary>
	/// Signs requests for the user: X-SBS-User-Id, X-SBS-Timestamp (unix seconds) and
	/// X-SBS-Signature, the base64 HMAC-SHA256 keyed with the user's password over
	/// "METHOD\nPATH\nTIMESTAMP\nBODY" (an empty body for none).
	/// </summary>
	public class SbsSigningHandler
	{
		public const string HEADER_USER_ID = "X-SBS-User-Id";
		public const string HEADER_TIMESTAMP = "X-SBS-Timestamp";
		public const string HEADER_SIGNATURE = "X-SBS-Signature";

		/// <summary>
		/// Throws SbsInvalidSignatureException when there are no credentials to sign with.
		/// </summary>
		public void SignRequest(SbsRequest request, SbsCredentials credentials)
		{
			if (credentials == null || credentials.user_id == null || credentials.password == null)
			{
				throw new SbsInvalidSignatureException();
			}
			string timestamp = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
			request.Headers[HEADER_USER_ID] = credentials.user_id;
			request.Headers[HEADER_TIMESTAMP] = timestamp;
			request.Headers[HEADER_SIGNATURE] = ComputeSignature(credentials.password, request.Method.ToString(), request.Path, timestamp, request.Body);
		}

		public static string ComputeSignature(string password, string method, string path, string timestamp, string body)
		{
			string text = method + "\n" + path + "\n" + timestamp + "\n" + (body ?? string.Empty);
			using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(password)))
			{
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
			}
		}
	}
}
