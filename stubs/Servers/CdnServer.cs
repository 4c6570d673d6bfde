// Stand-in for the game's CDN: serves manifest.json and the episode files from a folder, on 127.0.0.1.
using System.IO;
using System.Net;
using System.Text;

namespace Servers
{
	/// <summary>
	/// Serves the files below Root by their path; a missing file answers 404. In a manifest.json,
	/// "{cdn}" in the urls stands for BaseUrl, as the port is only known when the server starts.
	/// The setting HIDDENGAME_CDN_HOST is ManifestHost.
	/// </summary>
	public class CdnServer : HttpStandIn
	{
		public string Root { get; private set; }

		/// <summary>
		/// When false, every request fails, as with no network.
		/// </summary>
		public bool Online { get; set; }

		public CdnServer(string root)
		{
			Root = root;
			Online = true;
		}

		/// <summary>
		/// The manifest host format that replaces DownloadService.HOST_SERVER_MANIFEST ({0}: the environment id).
		/// </summary>
		public string ManifestHost
		{
			get { return BaseUrl + "/assets/{0}"; }
		}

		protected override void Handle(HttpListenerContext context)
		{
			string path = Path.Combine(Root, WebUtility.UrlDecode(context.Request.Url.AbsolutePath).TrimStart('/'));
			if (!Online || !File.Exists(path) || !Path.GetFullPath(path).StartsWith(Path.GetFullPath(Root)))
			{
				context.Response.StatusCode = Online ? 404 : 503;
				return;
			}
			byte[] bytes = File.ReadAllBytes(path);
			if (Path.GetFileName(path) == "manifest.json")
			{
				bytes = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(bytes).Replace("{cdn}", BaseUrl));
			}
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}
	}
}
