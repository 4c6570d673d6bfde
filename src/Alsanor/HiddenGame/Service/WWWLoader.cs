using System;
using System.Collections;
using UnityEngine;

namespace Alsanor.HiddenGame.Service
{
	public class WWWLoader : BaseLoader
	{
		private string _prefix = string.Empty;
		
		public WWWLoader(bool bundled)
		{
			if (bundled)
			{
				_prefix = (Application.platform == RuntimePlatform.Android ? string.Empty : "file://") + Application.streamingAssetsPath + "/";
			}
		}

		/// <summary>
		/// Static, so the bundled and dynamic loaders share it and only one bundle downloads at a
		/// time.
		/// </summary>
		private static  bool isLocked = false;
				
		public override IEnumerator LoadAssetBundle(string relativeUrl, Action<AssetBundle> callback)
		{
			string url = _prefix + relativeUrl;
			AlsanorDebug.Log("Load asset bundle: " + url);
			
			// Waits one frame per check until the running download and its callback are finished.
			while(isLocked)
			{
				yield return 0;
			}
			
			isLocked = true;
			try
			{
				using (WWW www = new WWW(url))
				{
					yield return www;
					
					if(www.error == null)
					{
						callback(www.assetBundle);
					} 
					else 
					{
						AlsanorDebug.LogWarning (www.error, url);
						callback(null);
					}
				}
			}
			finally
			{
				// Released only after the callback has run, so the callback finishes before the
				// next download starts; a throwing callback releases it too.
				isLocked = false;
			}
		}

	    public override void LoadTextAsync(string relativeUrl, Action<string> callback)
	    {

		    Promises.Promise<string> promise = Promises.Promise.WithCoroutine<string>(() => LoadTextCoroutine(relativeUrl));

		    promise.OnFulfilled += (string result) =>
		    {
			    callback(result);

		    };
		    promise.OnFailed += (Exception error) =>
		    {
			    callback(null);
		    };
	    }
	    public void LoadBytesAsync(string relativeUrl, int timeoutInSeconds, Action<byte[]> callback)
	    {

		    Promises.Promise<byte[]> promise = Promises.Promise.WithCoroutine<byte[]>(() => LoadBytesCoroutine(relativeUrl, timeoutInSeconds));

		    promise.OnFulfilled += (byte[] result) =>
		    {
			    callback(result);
		    };
	    }

		public override void LoadAudioClip(string relativeUrl, Action<AudioClip> callback)
		{
			// Unlike the base version, this adds the prefix before loading.
			string url = _prefix + relativeUrl;
		    Promises.Promise<AudioClip> promise = Promises.Promise.WithCoroutine<AudioClip>(() => LoadAudioClipRoutine(url));

			promise.OnFulfilled += (result) =>
			{
				callback(result);
			};
		}

		private IEnumerator LoadBytesCoroutine(string relativeUrl, int timeoutInSeconds)
		{
			string url = _prefix + relativeUrl;

            var www = new WWW(url);

            var startTime = Time.time;
            var progressBefore = 0f;
            // The timeout counts from the last rise in progress, not from the start. With a 10 s
            // timeout, a download that keeps progressing never times out, while one stalled for 10
            // s stops. Checks every 0.5 s add up to that much delay.
            while (!www.isDone && Time.time - startTime < timeoutInSeconds)
            {
                var progress = www.progress;

                if (progress > progressBefore)
                {
                    startTime = Time.time;
                }

                progressBefore = progress;
                yield return new WaitForSeconds(0.5f);
            }

			// After a timeout isDone is false, so the warning may carry a null error and the
			// caller gets an empty array.
			if (www.isDone && www.error == null)
			{
				yield return www.bytes;
			} 
			else 
			{
				AlsanorDebug.LogWarning (www.error, url);
				yield return new byte[0];
			}

		    Alsanor.HiddenGame.Service.CDNService.WWWDisposerService.Instance.Dispose(www);
		}

		private IEnumerator LoadTextCoroutine(string relativeUrl)
		{
			string url = _prefix + relativeUrl;
			
			using (WWW www = new WWW(url))
			{
				yield return www;
				
				if(www.error == null)
				{
					yield return www.text;
				} 
				else 
				{
					AlsanorDebug.LogWarning (www.error, url);
				    // A text failure rejects the promise; LoadTextAsync then calls back with null.
				    throw new WWWException(www.error + "|" + url);
				}
			}
		}
	}

    /// <summary>
    /// Thrown by LoadTextCoroutine with the message "&lt;error&gt;|&lt;url&gt;".
    /// </summary>
    public class WWWException : Exception
    {
        public WWWException(string message)
            : base(message) { }
    }
}
