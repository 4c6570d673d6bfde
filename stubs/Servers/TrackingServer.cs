// Stand-in for the tracking collector: accepts every hit and keeps its URL, on 127.0.0.1.
using System.Collections.Concurrent;
using System.Net;

namespace Servers
{
	/// <summary>
	/// Keeps the path and query of each hit it receives, in order.
	/// </summary>
	public class TrackingServer : HttpStandIn
	{
		public ConcurrentQueue<string> Hits { get; private set; }

		public TrackingServer()
		{
			Hits = new ConcurrentQueue<string>();
		}

		protected override void Handle(HttpListenerContext context)
		{
			Hits.Enqueue(context.Request.Url.PathAndQuery);
		}
	}
}
