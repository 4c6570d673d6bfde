// Shared part of the HTTP server stand-ins (CDN, tracking collector): an HttpListener on a free port of 127.0.0.1.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Servers
{
	/// <summary>
	/// Serves each request with Handle on a free port of 127.0.0.1 until stopped.
	/// </summary>
	public abstract class HttpStandIn
	{
		private HttpListener _listener;

		/// <summary>
		/// "http://127.0.0.1:port".
		/// </summary>
		public string BaseUrl { get; private set; }

		public string Start()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			BaseUrl = "http://127.0.0.1:" + port;
			_listener = new HttpListener();
			_listener.Prefixes.Add(BaseUrl + "/");
			_listener.Start();
			Task.Run(Serve);
			return BaseUrl;
		}

		public void Stop()
		{
			_listener.Close();
		}

		protected abstract void Handle(HttpListenerContext context);

		private async Task Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = await _listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Handle(context);
				}
				catch (Exception e)
				{
					context.Response.StatusCode = 500;
					Console.Error.WriteLine(e);
				}
				context.Response.Close();
			}
		}
	}
}
