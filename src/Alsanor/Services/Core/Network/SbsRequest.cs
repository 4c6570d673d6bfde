using System.Collections.Generic;

namespace Alsanor.Services.Core.Network
{
	/// <summary>
	/// One call to the SBS backend: method, path, JSON body and headers. Protocol and host are taken
	/// from SbsNetworking.REQUEST_PROTOCOL_DEFAULT / REQUEST_HOST_DEFAULT when the request is
	/// created, so the URL is "{Protocol}://{Host}{Path}".
	/// </summary>
	public class SbsRequest
	{
		public SbsRequest()
		{
			Method = HttpMethod.GET;
			Protocol = SbsNetworking.REQUEST_PROTOCOL_DEFAULT;
			Host = SbsNetworking.REQUEST_HOST_DEFAULT;
			TimeoutInSeconds = SbsNetworking.REQUEST_TIMEOUT_DEFAULT;
			Headers = new Dictionary<string, string>();
		}

		public HttpMethod Method { get; set; }

		/// <summary>
		/// "http" or "https".
		/// </summary>
		public string Protocol { get; set; }

		/// <summary>
		/// Host name, with ":port" where needed.
		/// </summary>
		public string Host { get; set; }

		/// <summary>
		/// Starts with "/"; also the key under which the ETag of the resource is kept.
		/// </summary>
		public string Path { get; set; }

		/// <summary>
		/// JSON text; null or empty sends no body.
		/// </summary>
		public string Body { get; set; }

		/// <summary>
		/// Sent as If-None-Match on GET and If-Match on PUT.
		/// </summary>
		public string ETag { get; set; }

		public Dictionary<string, string> Headers { get; private set; }

		/// <summary>
		/// When set, SbsSigningHandler signs the request with the user's credentials before each
		/// send.
		/// </summary>
		public bool UseSignature { get; set; }

		public int TimeoutInSeconds { get; set; }

		public override string ToString()
		{
			return string.Format("{0} {1}://{2}{3}", Method, Protocol, Host, Path);
		}
	}
}
