using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Alsanor.Tracking.Tools
{
	/// <summary>
	/// Delivers tracking hits. The collector is read from the environment variable
	/// HIDDENGAME_TRACKING_HOST ("host:port"): hits are kept in a persistent request queue and sent
	/// in order by HTTP GET to that host, keeping the path and query the game built; a hit leaves
	/// the queue once the collector answered with success, otherwise it is retried with the next
	/// hit. Without the setting hits are logged and dropped, and nothing is sent.
	/// </summary>
	public class Sender
	{
		public const string HOST_VARIABLE = "HIDDENGAME_TRACKING_HOST";

		private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		private readonly string _host;
		private readonly RequestQueue _queue;
		private readonly object _lock = new object();
		private bool _sending;

		/// <summary>
		/// The queue is kept in the given folder.
		/// </summary>
		public Sender(string queueFolder)
		{
			_host = Environment.GetEnvironmentVariable(HOST_VARIABLE);
			if (string.IsNullOrEmpty(_host))
			{
				return;
			}
			_queue = new RequestQueue();
			_queue.Init(queueFolder);
		}

		public void Queue(string url)
		{
			if (_queue == null)
			{
				Log.Debug("TRACKING SENDER : NO COLLECTOR SET (" + HOST_VARIABLE + "), DROPPED " + url);
				return;
			}
			_queue.Enqueue(url);
			_queue.Write();
			Flush();
		}

		/// <summary>
		/// Starts sending the queue on a background task unless one is already running.
		/// </summary>
		private void Flush()
		{
			lock (_lock)
			{
				if (_sending)
				{
					return;
				}
				_sending = true;
			}
			Task.Run(SendAll);
		}

		private async Task SendAll()
		{
			try
			{
				string url;
				while ((url = _queue.Peak()) != null)
				{
					HttpResponseMessage response = await _http.GetAsync(ToCollector(url));
					if (!response.IsSuccessStatusCode)
					{
						Log.Warning("TRACKING SENDER : COLLECTOR ANSWERED " + (int)response.StatusCode);
						break;
					}
					_queue.Dequeue(url);
					_queue.Write();
				}
			}
			catch (Exception e)
			{
				Log.Warning("TRACKING SENDER : SEND FAILED (" + e.Message + ")");
			}
			finally
			{
				lock (_lock)
				{
					_sending = false;
				}
			}
		}

		/// <summary>
		/// The same URL with its host and port replaced by the configured collector.
		/// </summary>
		private Uri ToCollector(string url)
		{
			UriBuilder target = new UriBuilder(url);
			Uri collector = new Uri("http://" + _host);
			target.Scheme = collector.Scheme;
			target.Host = collector.Host;
			target.Port = collector.Port;
			return target.Uri;
		}
	}
}
