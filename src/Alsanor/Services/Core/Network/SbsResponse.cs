using System.Collections;
using System.Net;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core.Network
{
	/// <summary>
	/// The backend's answer: status, body and the headers the services read (ETag and the config
	/// signature with its algorithm).
	/// </summary>
	public class SbsResponse
	{
		public SbsResponse(string body, HttpStatusCode statusCode)
		{
			Body = body;
			StatusCode = statusCode;
		}

		public string Body { get; private set; }

		public HttpStatusCode StatusCode { get; private set; }

		public string ETag { get; set; }

		/// <summary>
		/// Base64 signature of the body (header X-SBS-Config-Signature), null when unsigned.
		/// </summary>
		public string Signature { get; set; }

		/// <summary>
		/// Header X-SBS-Config-Signature-Algo, e.g. "SHA256withRSA".
		/// </summary>
		public string SignatureAlgo { get; set; }

		/// <summary>
		/// 2xx and 304 are no error.
		/// </summary>
		public bool HasError()
		{
			int status = (int)StatusCode;
			return !(status >= 200 && status < 300) && status != 304;
		}

		/// <summary>
		/// The body as plain values (see Json.Deserialize); null when there is no JSON object.
		/// </summary>
		public IDictionary ParseBody()
		{
			if (string.IsNullOrEmpty(Body))
			{
				return null;
			}
			return Json.Deserialize(Body);
		}
	}
}
