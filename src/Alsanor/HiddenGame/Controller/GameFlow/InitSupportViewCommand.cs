/*
 * Builds the support-page URL from device, build, network, language and account details and hands
 * it to the support view through a signal. BuildUrl is static, so the same URL can be built from
 * any GameSettings without running the command.
 */
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Util.Versioning;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Device;
using static Alsanor.Services.SBS;
using Alsanor.Tracking;
using Alsanor.Tracking.Parameters;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public class InitSupportViewCommand : Command
	{
		private const string SUPPORT_HOST = "helpdesk.example";
		private const string SUPPORT_CALL_NAME = "support";

		public InitSupportViewCommand ()
		{
		}

		[Inject]
		public GameSettings GameSettings { get; set; }

		[Inject]
		public ShowSupportViewSignal ShowSupportViewSignal { get; set; }

		public override void Execute ()
		{
			this.ShowSupportViewSignal.Dispatch(BuildUrl(GameSettings));
		}

		public static string BuildUrl(GameSettings settings)
		{
			// The game code differs only between Android and every other platform.
			var gameName = Application.platform == RuntimePlatform.Android ? "aaa" : "aai";
			var mid = Id.uniqueIdentifier;

			var buildVersion = BuildVersion.version;
			// An empty or null build version string falls back to the version read through
			// Version.Load.
			if(string.IsNullOrEmpty(buildVersion))
			{
				var version = Version.Load(); 
				buildVersion = version.ToString();
			}

			var device = SystemInfo.deviceName;
			var osVersion = SystemInfo.operatingSystem;
			// Encoded as 1 on Wi-Fi and 0 for any other reachability state.
			int networkStatus = NetworkStatus.status == Reachability.Status.WIFI ? 1 : 0;
            var language = settings.Language.ToIsoCode();
			var sbsUserId = Credentials.user_id;

			var queryParameters = new Dictionary<string, object>() {
				{ "game", gameName },
				{ "mid", mid },
				{ "app_version", buildVersion },
				{ "device", device },
				{ "os_version", osVersion },
				{ "network_status", networkStatus },
				{ "language", language },
				{ "sbsuserid", sbsUserId }
			};
		    
			// The dictionary is handed to the builder together with the "support" call name to
			// form the query.
			var builder = new UrlBuilder(SUPPORT_HOST);		    
			return builder.BuildUrl(SUPPORT_CALL_NAME, queryParameters);
		}
	}
}
