// Stand-in for Unity's WWW (engine not available here): downloads of file://, jar:file:// (streaming assets) and http(s):// URLs.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// A download. file:// reads the file; a jar:file://…!/assets/x URL (Application.streamingAssetsPath)
	/// reads x from the build output's Assets/StreamingAssets; http(s):// to 127.0.0.1 runs in the
	/// background with HttpClient (other hosts fail as offline) and is done when <see cref="isDone"/> turns true (coroutines yield it).
	/// </summary>
	public class WWW : IDisposable
	{
		private static readonly HttpClient Client = new HttpClient();

		private readonly Task<Result> _task;
		private AssetBundle _assetBundle;

		private sealed class Result
		{
			public byte[] Bytes;
			public string Error;
		}

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				_task = Task.Run(() => Download(url));
			}
			else
			{
				_task = Task.FromResult(ReadFile(url));
			}
		}

		public string url { get; private set; }

		/// <summary>
		/// Asking while the download runs waits for it up to one frame's time (EngineHost.FrameTime)
		/// in real time, as a frame of the device would last: frames run here as fast as they can,
		/// and would otherwise spend a game-time timeout before a local server has answered.
		/// </summary>
		public bool isDone
		{
			get { return _task.IsCompleted || _task.Wait(TimeSpan.FromSeconds(EngineHost.FrameTime)); }
		}

		/// <summary>
		/// 0 until done, then 1.
		/// </summary>
		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		/// <summary>
		/// Null on success (or while running), else the failure message.
		/// </summary>
		public string error
		{
			get { return isDone ? _task.Result.Error : null; }
		}

		public byte[] bytes
		{
			get { return isDone && _task.Result.Bytes != null ? _task.Result.Bytes : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
		}

		/// <summary>
		/// The body read as an asset bundle (see AssetBundle), or null.
		/// </summary>
		public AssetBundle assetBundle
		{
			get
			{
				if ((object)_assetBundle == null && isDone && error == null)
				{
					_assetBundle = AssetBundle.FromBytes(bytes, Path.GetFileNameWithoutExtension(url));
				}
				return _assetBundle;
			}
		}

		/// <summary>
		/// A silent clip named after the downloaded file.
		/// </summary>
		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = Path.GetFileNameWithoutExtension(url);
			return clip;
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// The local file a file:// or jar:file:// URL names (or the string itself for a plain path).
		/// </summary>
		internal static string LocalPath(string url)
		{
			int marker = url.IndexOf(Application.ApkAssetsMarker, StringComparison.Ordinal);
			if (url.StartsWith("jar:", StringComparison.Ordinal) && marker >= 0)
			{
				string relative = url.Substring(marker + Application.ApkAssetsMarker.Length).TrimStart('/');
				return Path.Combine(Application.StreamingAssetsFolder, Uri.UnescapeDataString(relative));
			}
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				return Uri.UnescapeDataString(url.Substring("file://".Length));
			}
			return url;
		}

		private static Result ReadFile(string url)
		{
			string path = LocalPath(url);
			try
			{
				return new Result { Bytes = File.ReadAllBytes(path) };
			}
			catch (Exception e)
			{
				return new Result { Error = "Couldn't open file " + path + ": " + e.Message };
			}
		}

		private static async Task<Result> Download(string url)
		{
			try
			{
				// Only servers on this machine are reached; any other host fails as if offline.
				if (!new Uri(url).IsLoopback)
				{
					return new Result { Error = "Couldn't resolve host " + new Uri(url).Host + " (only 127.0.0.1 is reachable here)" };
				}
				using (HttpResponseMessage response = await Client.GetAsync(url).ConfigureAwait(false))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
					{
						return new Result { Bytes = body, Error = (int)response.StatusCode + " " + response.ReasonPhrase };
					}
					return new Result { Bytes = body };
				}
			}
			catch (Exception e)
			{
				return new Result { Error = e.Message };
			}
		}
	}
}
