/*
 * Reads the device proxy settings through a Java helper object and installs them as the default
 * proxy for System.Net. The helper is created once from the current Unity activity, the getters
 * call into it, getWebProxy turns host and port into a WebProxy, and SetGlobalDefaultProxy
 * installs that proxy.
 */
using System;
using UnityEngine;
using System.Net;

namespace Alsanor.Services.Core.Network
{
	public class SbsNativeProxy
	{
		public SbsNativeProxy()
		{}

		static AndroidJavaObject _proxySettings = null;

		static AndroidJavaObject proxySettings
		{
			get
			{
				if (_proxySettings == null)
				{
					AndroidJavaClass playerUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject currentActivity = playerUnity.GetStatic<AndroidJavaObject>("currentActivity");
					_proxySettings = new AndroidJavaObject("com.alsanor.sbs.unity.device.utils.ProxySettings", currentActivity);
				}

				return _proxySettings;
			}
		}

		public static string getHost(){
			return proxySettings.Call<string> ("getHost");
		}

		public static int getPort(){
			return proxySettings.Call<int> ("getPort");
		}

		public static string getExclusionList(){
			return proxySettings.Call<string> ("getExclusionList");
		}


		public static WebProxy getWebProxy(){
			string host = getHost();
			int port = getPort();
			if(host == string.Empty || port == 0 || port == -1) {
				return null;
			}					

			return new WebProxy() {
				Address = new Uri ("http://"+host+":"+port)
			};
		}

		public static void SetGlobalDefaultProxy(){
			WebProxy webProxy = SbsNativeProxy.getWebProxy();
			if(webProxy != null)
			{
				Debug.Log ("Using proxy:" + webProxy.Address);
				// Runs only when a proxy was found, so otherwise the existing default stays.
				System.Net.GlobalProxySelection.Select = webProxy;
			}
		}

	}
}
