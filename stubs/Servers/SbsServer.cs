// Stand-in for the game's SBS backend (authentication, configs, key-value store with the Command bucket, payment validation), on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Servers
{
	/// <summary>
	/// Answers the routes the SBS client calls. The host points the client at it with
	/// SbsNetworking.REQUEST_PROTOCOL_DEFAULT = "http" and REQUEST_HOST_DEFAULT = Host.
	/// <list type="bullet">
	/// <item>POST /users {"hardware_id"}: registers a user, 201 {"user_id","device_id","password"}.</item>
	/// <item>GET /users/{id} (signed): 200 {"user_id","device_id"}.</item>
	/// <item>GET /configs: 200 with Configs as one JSON object, unsigned (no X-SBS-Config-Signature).</item>
	/// <item>GET /users/{id}/kvs/{bucket} (signed): 200 {"data":..,"format_version":n}, or 404.</item>
	/// <item>PUT /users/{id}/kvs/{bucket} (signed) with the same body: kept, 200.</item>
	/// <item>POST /payments/{store}/validate (signed): {"result":"Failure"}, or "Success" once PayPurchases is set.</item>
	/// </list>
	/// A signed request (X-SBS-User-Id, X-SBS-Timestamp, X-SBS-Signature: HMAC-SHA256 with the
	/// user's password over "METHOD\nPATH\nTIMESTAMP\nBODY") from an unknown user, for another
	/// user, or with a wrong signature answers 401.
	/// </summary>
	public class SbsServer : HttpStandIn
	{
		private class User
		{
			public string Id;
			public string DeviceId;
			public string Password;
			public Dictionary<string, Bucket> Buckets = new Dictionary<string, Bucket>();
		}

		private class Bucket
		{
			public string Data;
			public int FormatVersion;
		}

		private static readonly JsonSerializerOptions Relaxed = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		private readonly object _lock = new object();
		private readonly Dictionary<string, User> _users = new Dictionary<string, User>();

		public SbsServer()
		{
			Configs = new Dictionary<string, string>();
		}

		/// <summary>
		/// "127.0.0.1:port", the value for SbsNetworking.REQUEST_HOST_DEFAULT.
		/// </summary>
		public string Host
		{
			get { return new Uri(BaseUrl).Authority; }
		}

		/// <summary>
		/// Config name to JSON, served by GET /configs (empty unless a test fills it).
		/// </summary>
		public Dictionary<string, string> Configs { get; private set; }

		/// <summary>
		/// False (the default): every receipt is answered "Failure". Only a test sets it.
		/// </summary>
		public bool PayPurchases { get; set; }

		public IList<string> UserIds
		{
			get
			{
				lock (_lock)
				{
					return new List<string>(_users.Keys);
				}
			}
		}

		/// <summary>
		/// The data JSON of a user's bucket, or null.
		/// </summary>
		public string GetBucket(string userId, string bucket)
		{
			lock (_lock)
			{
				User user;
				Bucket data;
				return _users.TryGetValue(userId, out user) && user.Buckets.TryGetValue(bucket, out data) ? data.Data : null;
			}
		}

		/// <summary>
		/// Appends a pending command (e.g. "SetCash", 500) to the Command bucket of every user
		/// registered so far.
		/// </summary>
		public void AddCommand(string name, params object[] args)
		{
			foreach (string userId in UserIds)
			{
				AddCommand(userId, name, args);
			}
		}

		public void AddCommand(string userId, string name, params object[] args)
		{
			lock (_lock)
			{
				User user = _users[userId];
				Bucket bucket;
				JsonArray list = user.Buckets.TryGetValue("Command", out bucket) ? JsonNode.Parse(bucket.Data) as JsonArray : null;
				list = list ?? new JsonArray();
				var command = new JsonObject();
				command["created_at"] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				command["name"] = name;
				command["id"] = Guid.NewGuid().ToString("N");
				command["args"] = JsonSerializer.SerializeToNode(args);
				command["completed_at"] = 0;
				command["success"] = false;
				command["result"] = null;
				list.Add(command);
				user.Buckets["Command"] = new Bucket { Data = list.ToJsonString(Relaxed), FormatVersion = 1 };
			}
		}

		protected override void Handle(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string body;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			string path = request.Url.AbsolutePath;
			string[] parts = path.Trim('/').Split('/');
			for (int i = 0; i < parts.Length; i++)
			{
				parts[i] = WebUtility.UrlDecode(parts[i]);
			}
			string method = request.HttpMethod;

			lock (_lock)
			{
				if (method == "POST" && path == "/users")
				{
					Register(context.Response);
				}
				else if (method == "GET" && path == "/configs")
				{
					var configs = new JsonObject();
					foreach (var config in Configs)
					{
						configs[config.Key] = JsonNode.Parse(config.Value);
					}
					Write(context.Response, 200, configs.ToJsonString());
				}
				else if (parts.Length >= 2 && parts[0] == "users")
				{
					User user = Authorize(request, parts[1], body);
					if (user == null)
					{
						Write(context.Response, 401, "{\"error\":\"invalid signature\"}");
					}
					else if (parts.Length == 2 && method == "GET")
					{
						Write(context.Response, 200, new JsonObject { ["user_id"] = user.Id, ["device_id"] = user.DeviceId }.ToJsonString());
					}
					else if (parts.Length == 4 && parts[2] == "kvs")
					{
						HandleBucket(context.Response, user, method, parts[3], body);
					}
					else
					{
						context.Response.StatusCode = 404;
					}
				}
				else if (method == "POST" && parts.Length == 3 && parts[0] == "payments" && parts[2] == "validate")
				{
					User user = Authorize(request, request.Headers["X-SBS-User-Id"], body);
					if (user == null)
					{
						Write(context.Response, 401, "{\"error\":\"invalid signature\"}");
					}
					else
					{
						Write(context.Response, 200, new JsonObject { ["result"] = PayPurchases ? "Success" : "Failure" }.ToJsonString());
					}
				}
				else
				{
					context.Response.StatusCode = 404;
				}
			}
		}

		private void Register(HttpListenerResponse response)
		{
			var user = new User
			{
				Id = Guid.NewGuid().ToString("N"),
				DeviceId = Guid.NewGuid().ToString("N"),
				Password = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24))
			};
			_users[user.Id] = user;
			Write(response, 201, new JsonObject { ["user_id"] = user.Id, ["device_id"] = user.DeviceId, ["password"] = user.Password }.ToJsonString());
		}

		private void HandleBucket(HttpListenerResponse response, User user, string method, string name, string body)
		{
			Bucket bucket;
			if (method == "GET")
			{
				if (user.Buckets.TryGetValue(name, out bucket))
				{
					Write(response, 200, "{\"data\":" + bucket.Data + ",\"format_version\":" + bucket.FormatVersion + "}");
				}
				else
				{
					response.StatusCode = 404;
				}
			}
			else if (method == "PUT")
			{
				// The data is kept as the client wrote it, byte for byte.
				using (JsonDocument sent = JsonDocument.Parse(body))
				{
					JsonElement data;
					JsonElement formatVersion;
					user.Buckets[name] = new Bucket
					{
						Data = sent.RootElement.TryGetProperty("data", out data) ? data.GetRawText() : "null",
						FormatVersion = sent.RootElement.TryGetProperty("format_version", out formatVersion) ? formatVersion.GetInt32() : -1
					};
				}
				Write(response, 200, "{}");
			}
			else
			{
				response.StatusCode = 405;
			}
		}

		/// <summary>
		/// The user, if the request is signed by that user; else null.
		/// </summary>
		private User Authorize(HttpListenerRequest request, string userId, string body)
		{
			User user;
			if (userId == null || request.Headers["X-SBS-User-Id"] != userId || !_users.TryGetValue(userId, out user))
			{
				return null;
			}
			string timestamp = request.Headers["X-SBS-Timestamp"] ?? string.Empty;
			string text = request.HttpMethod + "\n" + request.RawUrl + "\n" + timestamp + "\n" + body;
			string expected;
			using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(user.Password)))
			{
				expected = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
			}
			return expected == request.Headers["X-SBS-Signature"] ? user : null;
		}

		private static void Write(HttpListenerResponse response, int status, string json)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(json);
			response.StatusCode = status;
			response.ContentType = "application/json";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
		}
	}
}
