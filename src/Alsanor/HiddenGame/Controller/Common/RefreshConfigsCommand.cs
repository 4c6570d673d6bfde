/*
 * Pushes the config service's current JSON into every registered config holder when an update is
 * pending, a refresh is forced, or no refresh has yet completed. Each non-null holder type in
 * ConfigService.CONFIG_IDS is resolved from the injection binder and given the JSON stored under
 * its key. If a holder throws, the service is switched to bundled configs and reinitialized, the
 * error is reported, and Execute runs again. A failure while already bundled is rethrown.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Util;
using Alsanor.Services.ErrorTracking;

namespace Alsanor.HiddenGame.Controller.Common
{
	public class RefreshConfigsCommand : Command {

		[Inject]
		public IConfigService IConfigService { get; set; }

		/// <summary>
		/// Static, so it is shared by every instance. After the first complete pass, later runs
		/// refresh only when an update is pending or a refresh is forced.
		/// </summary>
		private static bool isInitialized = false;

		/// <summary>
		/// When data is given, it must be an object array whose first element is the boolean force
		/// flag. Null data means no forced refresh.
		/// </summary>
		private bool ForceRefreshConfigs => data != null && (bool) ((object[]) data)[0];
		

		#region implemented abstract members of Command

		public override void Execute () {
			AlsanorDebug.Log( "Pending: "+ IConfigService.UpdatePending,"Force refresh ", ForceRefreshConfigs);
			if (IConfigService.UpdatePending || ForceRefreshConfigs || !isInitialized) {
				AlsanorDebug.Log(TimeHelper.SecondsSinceStartup, "Updating configs...");

				foreach (KeyValuePair<string,Type> configDef in ConfigService.CONFIG_IDS) {
					if (configDef.Value != null) {
						try {
							IConfigHolder configHolder = (IConfigHolder)injectionBinder.GetInstance(configDef.Value);

							configHolder.UpdateConfig(IConfigService.Configs[configDef.Key]);
						} catch (Exception ex) {
							// Only the first failure falls back. With BundledOnly already true,
							// the nested run cannot fall back again, so there is at most one retry
							// before the exception propagates.
							if (!IConfigService.BundledOnly) {
								//something is wrong with the converted config jsons from server
								//fallback to bundled ones
								IConfigService.BundledOnly = true;
								IConfigService.Init();

								// The key may be missing after Init, in which case null is
								// reported as the JSON.
								TrackError(ex, configDef.Value, IConfigService.Configs.ContainsKey(configDef.Key) ? IConfigService.Configs[configDef.Key] : null);

								// The nested run re-checks the refresh condition against the
								// reinitialized service. Returning afterwards keeps this loop from
								// carrying on with the failed state.
								Execute(); //ReInit configs with bundled ones
								return;
							}

							throw ex;
						}
					}
				}
				
				AlsanorDebug.Log(TimeHelper.SecondsSinceStartup, "Updating configs finished.");

				// These flags are reached only when every holder updated without throwing.
				IConfigService.UpdatePending = false;
				isInitialized = true;
			}
		}
				
		void TrackError(Exception ex, Type configHolderType, string configJson) {
			Alsanor.Services.SBS.ErrorTracking.NotifyError ("ConfigService.ConfigUpdateError",
				string.Format ("Exception while updating config for IConfigHolder.Manager {0}.\nWill reinitialize SbsConfigService with bundled configs.\nConfig Json:\n{1}\nException:\n{2}\nStackTrace:\n{3}", 
					configHolderType,
					configJson,
					ex.Message,
					ex.StackTrace), 
				SbsErrorTracking.LogSeverity.Error);
		}

		#endregion
	}
}
