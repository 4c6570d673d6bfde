/*
 * Loads the game's named JSON configs from the SBS config service into Configs, keyed by the ids
 * in CONFIG_IDS, and asks that service for remote refreshes. Init obtains the service, reads
 * whatever it already holds, then starts a fetch. Each fetch result is handled on the main thread
 * and rereads the configs on success. Configs is replaced only when every listed id is present,
 * and a force_update version above the app version ends the read before any config is touched.
 * _state keeps a second unforced fetch from starting while one is still pending.
 */
using System;
using System.Collections.Generic;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Service.CDNService;
using Alsanor.HiddenGame.Util.Versioning;
using Alsanor.Services.Core.Data;
using Alsanor.Services.ConfigService;
using Alsanor.Services.ConfigService.ABTesting;
using UnityEngine;
using Version = Alsanor.HiddenGame.Util.Versioning.Version;

namespace Alsanor.HiddenGame.Service.Configuration
{
	public class ConfigService : IConfigService
	{

		/// <summary>
		/// key -> class
		/// </summary>
		public static readonly IList<KeyValuePair<string, Type>> CONFIG_IDS = new List<KeyValuePair<string, Type>>
		{
			new KeyValuePair<string, Type>("episode_release_list", typeof(IEpisodeManager)),
			new KeyValuePair<string, Type>("timer_price_configuration", typeof(TimerPriceConfigManager)),
			new KeyValuePair<string, Type>("shop_items", typeof(IPaymentService)),
			new KeyValuePair<string, Type>("ho_bonus_settings", typeof(Model.HOGame.HOBonusSettingsManager)),
            new KeyValuePair<string, Type>("episode_gate", typeof(EpisodeGateConfigManager)),
			new KeyValuePair<string, Type>("challenges_config", typeof(ChallengeConfigManager)),
			new KeyValuePair<string, Type>("generic_configuration", typeof(GenericConfigurationManager)),
			new KeyValuePair<string, Type>("episode_mastery_scores", typeof (EpisodeMasteryConfigManager))
		};


        private Version _forceUpdateIfBelowVersion;
        private Version _appVersion;
        public bool HasToForceUpdate
        {
            // True when the force_update version, compared as a number, is above the installed app
            // version.
            get { return _forceUpdateIfBelowVersion.VersionAsNumber > _appVersion.VersionAsNumber; }
        }

        public bool BundledOnly { get; set; }

        /// <summary>
        /// Set by ReadConfigs to whether any config text differs from the previous Configs;
        /// unchanged when a read is incomplete.
        /// </summary>
        public bool UpdatePending { get; set; }

        public IDictionary<string, string> Configs { get; private set; }

        public string AbTestTrackingData
        {
            get { return _abTesting != null ? _abTesting.trackingData : null; }
        }

        private SbsConfigService _sbsConfigService;
        private ISbsABTesting _abTesting;
        private ServiceState _state;

        #region IService implementation
        [PostConstruct]
        public void Init()
        {
            _state = ServiceState.Idle;
            Configs = new Dictionary<string, string>();

            // get sbs config service
            _sbsConfigService = Alsanor.Services.SBS.ConfigService;

            // init sbs config service und Configs
            _abTesting = _sbsConfigService.Init(SbsConstants.SBS_CONFIG_PUBLIC_KEY, true);
            _appVersion = Version.Load();

            // The first read uses what the SBS service already holds, so Configs can be filled
            // before the fetch started next returns.
            ReadConfigs();
            FetchConfigs(false);
        }

        /// <summary>
        /// reads config files from sbs
        /// </summary>
        /// <returns> true, if some config changed</returns>
        private bool ReadConfigs()
        {
            // Stays true only if every id in CONFIG_IDS has a config, and is the method's result.
            bool configsComplete = true;
            bool oneOrMoreConfigUpdated = false;

            try
            {
                var forceUpdateConfig = _sbsConfigService.GetConfig("force_update");
                if (forceUpdateConfig != null)
                {
                    string forceUpdateJson = forceUpdateConfig.ToString();

                    if (!string.IsNullOrEmpty(forceUpdateJson))
                    {
                        // A required version above the app's returns false before any config is
                        // read, leaving Configs and UpdatePending as they were, so
                        // HandleFetchResult sets the state back to Idle.
                        _forceUpdateIfBelowVersion = Json.Deserialize<Version>(forceUpdateJson);
                        if (_forceUpdateIfBelowVersion.VersionAsNumber > _appVersion.VersionAsNumber)
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An unreadable force_update entry is only logged, and the configs are still read.
                AlsanorDebug.LogError(ex.Message);
            }

            try
            {
                // Configs go into a fresh dictionary so Configs is replaced as a whole or not at
                // all.
                Dictionary<string, string> tempConfig = new Dictionary<string, string>();

                foreach (var kvp in CONFIG_IDS)
                {
                    var config = _sbsConfigService.GetConfig(kvp.Key);

                    if (config != null)
                    {
                        string configJson = config.ToString();
                        // Changes are found by comparing raw JSON text: a new key or any textual
                        // difference counts as an update.
                        if (!Configs.ContainsKey(kvp.Key) || !Configs[kvp.Key].Equals(configJson))
                        {
                            oneOrMoreConfigUpdated = true;
                        }
                        tempConfig[kvp.Key] = configJson;
                    }
                    else
                    {
                        AlsanorDebug.LogErrorFormatted("CONFIG <{0}> NOT FOUND!", kvp.Key);
                        // The loop carries on so every missing id is logged, but the swap below is
                        // skipped.
                        configsComplete = false;
                    }
                }

                if (configsComplete)
                {
                    Configs = tempConfig;
                    UpdatePending = oneOrMoreConfigUpdated;
                }
            }
            catch (Exception ex)
            {
                // If an exception is thrown here, configsComplete keeps the value it had at that
                // point and Configs keeps its previous contents.
                AlsanorDebug.LogError(ex.Message);
            }

            return configsComplete;
        }
        #endregion
        #region IConfigService implementation

        public void FetchConfigs(bool forceFetch = false)
        {

            // Returns without fetching until Init has obtained the SBS service.
            if (_sbsConfigService == null)
			{
				return;
			}

			// A forced fetch clears BundledOnly and also starts even while another fetch is
			// pending.
			if (forceFetch)
			{
				BundledOnly = false;
			}
			if (BundledOnly || (!forceFetch && _state == ServiceState.WaitingForServer))
			{
				return;
			}

            // Both handlers run on the main thread and move _state on to Idle or NewDataAvailable.
            _state = ServiceState.WaitingForServer;
			_sbsConfigService
				.FetchAsync()
				.QueueOnMainThread(HandleFetchResult, HandleFetchError);
        }

        #endregion

        #region Result Handling

        private void HandleFetchResult(SbsConfigLoader.FetchResult result)
        {
            // NewDataAvailable is set when the fetch succeeded and the reread found every config,
            // even if no text changed; UpdatePending tells the two cases apart.
            if (result == SbsConfigLoader.FetchResult.Success && ReadConfigs())
            {
                _state = ServiceState.NewDataAvailable;
            }
			else
			{
				_state = ServiceState.Idle;
			}
        }

        private void HandleFetchError(Exception error)
        {
            // Returning to Idle lets the next unforced FetchConfigs call start a fetch again.
            _state = ServiceState.Idle;
            AlsanorDebug.LogWarningFormatted("FAILED, EXCEPTION:\n{0}", error.Message);
        }
        #endregion
	}
}
