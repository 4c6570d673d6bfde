// Stand-in for the daytime (port 13) time server that TimeService asks: one NIST-style line from this machine's clock, on 127.0.0.1.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Servers
{
	/// <summary>
	/// Answers each connection with the daytime line that TimeService parses, then closes it.
	/// </summary>
	public class TimeServer
	{
		private TcpListener _listener;

		/// <summary>
		/// Added to this machine's clock, so a test can move the server's time.
		/// </summary>
		public TimeSpan Offset { get; set; }

		/// <summary>
		/// "127.0.0.1:port", the value of the setting HIDDENGAME_TIME_HOST.
		/// </summary>
		public string Host { get; private set; }

		public string Start()
		{
			_listener = new TcpListener(IPAddress.Loopback, 0);
			_listener.Start();
			Host = "127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port;
			Task.Run(Serve);
			return Host;
		}

		public void Stop()
		{
			_listener.Stop();
		}

		/// <summary>
		/// The line: modified Julian day, date, time, then the UTC(NIST) tag at column 38.
		/// </summary>
		public string DaytimeLine(DateTime utc)
		{
			int mjd = (int)(utc.Date - new DateTime(1858, 11, 17)).TotalDays;
			return string.Format("\n{0:00000} {1:yy-MM-dd HH:mm:ss} 00 0 0 000.0 UTC(NIST) * \n", mjd, utc);
		}

		private async Task Serve()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await _listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				using (client)
				{
					byte[] line = Encoding.ASCII.GetBytes(DaytimeLine(DateTime.UtcNow + Offset));
					client.GetStream().Write(line, 0, line.Length);
				}
			}
		}
	}
}
