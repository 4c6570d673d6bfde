/*
 * Translates between the app's request and response objects and HttpWebRequest/HttpWebResponse,
 * either directly or through a JSON envelope posted to a fixed proxy URL. For a direct call,
 * BuildHttpRequest builds the URL from protocol, host and path, then adds the ETag precondition,
 * the custom headers and the body, in that order. For a proxied call, BuildProxyRequest folds the
 * ETag into the request's own header dictionary and serializes path, method, headers and payload
 * into a single POST body. On the way back, BuildSbsResponse reads the raw body and copies the
 * ETag and signature headers. BuildProxyResponse unpacks the status, body and headers from the
 * proxy's JSON envelope instead.
 */
using System;
using System.IO;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core.Network
{
	
	/// A utility class that creates HttpWebRequests and SbsResponse objects.
	public class SbsToHttpAdapter
	{
		private const string PROXY_URL = "http://sbs.example/proxy";
		private const string PROXY_METHOD = "POST";
		private const string HEADER_SIGNATURE = "X-SBS-Config-Signature";
		private const string HEADER_SIGNATURE_ALGO = "X-SBS-Config-Signature-Algo";
		
				
		public HttpWebRequest BuildHttpRequest(SbsRequest sbsRequest)
		{	
			string requestUrl = BuildRequestUrl(sbsRequest);
			HttpWebRequest httpRequest = WebRequest.Create(requestUrl) as HttpWebRequest;
			httpRequest.Method = sbsRequest.Method.ToString();
			httpRequest.ServicePoint.Expect100Continue = false;
			// A 30 second request timeout becomes 30000 here.
			httpRequest.Timeout = sbsRequest.TimeoutInSeconds * 1000; // httpRequest.Timeout accepts milliseconds
			httpRequest = AddEtag(sbsRequest, httpRequest);
			httpRequest = AddHeaders (sbsRequest, httpRequest);
			// The body goes last because opening the request stream fixes the headers, so any
			// header added after AddBody would fail.
			httpRequest = AddBody(sbsRequest, httpRequest);
			
			return httpRequest;
		}
		
		/// Converts an SbsRequest object into an HttpWebRequest. Used when SBS needs to rely on a proxy in order to access a resource (i.e. Downtime Notifications).
		public HttpWebRequest BuildProxyRequest(SbsRequest sbsRequest)
		{
			// This method writes the ETag header and a default body back into the caller's
			// SbsRequest, so the caller sees those changes afterwards.
			var requestBody = new Dictionary<string, object>();
			
			string etag = sbsRequest.ETag;
			if (etag != null)
			{
				// Only GET and PUT carry the ETag; for any other method it is dropped.
				if (sbsRequest.Method == HttpMethod.GET)
				{
					sbsRequest.Headers["If-None-Match"] = etag;
				} 
				else if (sbsRequest.Method == HttpMethod.PUT)
				{
					sbsRequest.Headers["If-Match"] = etag;
				}
			}
			
			// A null body is replaced by an empty JSON object, so the payload field is never null.
			sbsRequest.Body = (sbsRequest.Body == null) ? "{}" : sbsRequest.Body;
			
			requestBody["path"] = sbsRequest.Path;
			requestBody["method"] = sbsRequest.Method.ToString();
			requestBody["headers"] = sbsRequest.Headers;
			requestBody["payload"] = sbsRequest.Body;
			
			// Path, method, headers and payload travel inside this one JSON document; the real
			// target is reached only through the proxy.
			string requestBodyText = Json.Serialize(requestBody);
			
			HttpWebRequest proxyRequest = WebRequest.Create(PROXY_URL) as HttpWebRequest;
			proxyRequest.Method = PROXY_METHOD;
			proxyRequest.ServicePoint.Expect100Continue = false;
			proxyRequest.Timeout = sbsRequest.TimeoutInSeconds * 1000; // httpRequest.Timeout accepts milliseconds
			proxyRequest.ContentType = "application/json";
			
			// The request stream is opened only after the method, timeout and content type are
			// set, since HttpWebRequest rejects header changes once it is open.
			using (StreamWriter streamWriter = new StreamWriter(proxyRequest.GetRequestStream()))
	        {
	            streamWriter.Write(requestBodyText);
	        }
			
			return proxyRequest;
		}
		
		public SbsResponse BuildSbsResponse( HttpWebResponse httpResponse )
		{
			string body = GetBody(httpResponse);
			HttpStatusCode statusCode = httpResponse.StatusCode;
			
			SbsResponse sbsResponse = new SbsResponse(body, statusCode);
			sbsResponse.ETag = httpResponse.Headers[HttpResponseHeader.ETag];
			sbsResponse.Signature = httpResponse.Headers[HEADER_SIGNATURE];
			sbsResponse.SignatureAlgo = httpResponse.Headers[HEADER_SIGNATURE_ALGO];
			
			return sbsResponse;
		}
		
		/// Use with Proxy Requests' HTTP responses only.
		public SbsResponse BuildProxyResponse(HttpWebResponse httpResponse)
		{
			SbsResponse sbsResponse = null;
			string responseBody = null;
			
			string proxyResponseJson = GetBody (httpResponse);
			var responseAsDictionary = Json.Deserialize(proxyResponseJson);
			
			int statusNumber = 0;
			// If the status value does not parse as an integer, statusNumber stays 0 and the
			// response is built with status code 0.
			int.TryParse(responseAsDictionary["status"].ToString(), out statusNumber);
			
			// The body arrives already deserialized into objects, so it is serialized back to JSON
			// text; without a "body" key the response body stays null.
			if (responseAsDictionary.Contains("body"))
				responseBody = Json.Serialize(responseAsDictionary["body"]);
			
			sbsResponse = new SbsResponse(responseBody, (HttpStatusCode)statusNumber);
			
			if (responseAsDictionary.Contains("headers"))
			{
				var headers = (IDictionary) responseAsDictionary["headers"];
				// Header names here are matched against the exact keys in the proxy's header
				// dictionary.
				if (headers.Contains("ETag"))
				{
					sbsResponse.ETag = headers["ETag"].ToString();
				}
				if (headers.Contains(HEADER_SIGNATURE))
				{
					sbsResponse.Signature = headers[HEADER_SIGNATURE].ToString();
				}
				if (headers.Contains(HEADER_SIGNATURE_ALGO))
				{
					sbsResponse.SignatureAlgo = headers[HEADER_SIGNATURE_ALGO].ToString();
				}
			}
			
			return sbsResponse;
		}
		
		private HttpWebRequest AddEtag(SbsRequest sbsRequest, HttpWebRequest httpRequest)
		{
			string etag = sbsRequest.ETag;
			if (etag != null)
			{
				// This compares against the method string set from the enum in BuildHttpRequest,
				// so it must run after that assignment.
				if (httpRequest.Method == HttpMethod.GET.ToString())
				{
					httpRequest.Headers.Add(HttpRequestHeader.IfNoneMatch, etag);
				}
				else if (httpRequest.Method == HttpMethod.PUT.ToString())
				{
					httpRequest.Headers.Add(HttpRequestHeader.IfMatch, etag);
				}
			}
			
			return httpRequest;
		}
		
		private HttpWebRequest AddHeaders(SbsRequest sbsRequest, HttpWebRequest httpRequest)
		{
			foreach (KeyValuePair<string, string> header in sbsRequest.Headers)
			{
				// The single-string Add overload expects "name:value", for example "X-Id:42".
				httpRequest.Headers.Add(string.Format("{0}:{1}", header.Key, header.Value));
			}
			
			return httpRequest;
		}
		
		private HttpWebRequest AddBody(SbsRequest sbsRequest, HttpWebRequest httpRequest)
		{
			// With a null or empty body, no content type is set and the request stream is never
			// opened.
			if (!string.IsNullOrEmpty(sbsRequest.Body))
			{
				httpRequest.ContentType = "application/json";
				
				using (StreamWriter streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
		        {
		            streamWriter.Write(sbsRequest.Body);
		        }
			}
			
			return httpRequest;
		}
		
		private string GetBody(HttpWebResponse httpResponse)
		{
			string body = null;
			using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
	        {
	            body = streamReader.ReadToEnd();
	        }
			
			return body;
		}
		
		private string BuildRequestUrl(SbsRequest request)
		{
			return string.Format("{0}://{1}{2}", request.Protocol, request.Host, request.Path);
		}
	}
}
