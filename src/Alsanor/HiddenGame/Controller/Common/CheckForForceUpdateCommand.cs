/*
 * On non-CI builds, checks whether the config service demands a forced update. If it does, the
 * loading screen fades to black and the force-update popup is shown; its button opens the update
 * URL. Any exception thrown during the check is logged as a warning, and the game continues.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Controller.Common
{
    public class CheckForForceUpdateCommand : Command
    {
		private PopupConfig _popupConfig;
		private PopupConfig PopupConfig
		{
			get{
				if (_popupConfig.buttonCallbacks == null) 
				{
					_popupConfig.id = GenericPopUpId.ForceUpdate;
					_popupConfig.buttonCallbacks = new UnityEngine.Events.UnityAction[]{ HandleButtonOk };
				}
				return _popupConfig;
			}
		}

        [Inject]
        public ShowGenericPopupSignal ShowGenericPopupSignal { get; set; }

        [Inject]
		public ShowLoadingMenuSignal ShowLoadingMenuSignal { get; set; }

        [Inject]
        public IConfigService ConfigService { get; set; }

        public override void Execute()
        {
            if (!SbsConstants.CI_BUILD)
            {
                try
                {
                    if (ConfigService.HasToForceUpdate)
                    {
                        // Retain keeps the command alive so the popup's button callback can still
                        // run; the handler does not release it, so the popup stays up and each
                        // press opens the URL again.
                        Retain();
                        ShowLoadingMenuSignal.Dispatch(LoadingState.FadeToBlack);
                        ShowGenericPopupSignal.Dispatch(true, PopupConfig);
                    }
                }
                catch (Exception e)
                {
                    AlsanorDebug.LogWarning(e.Message);
                }
            }
        }

		private void HandleButtonOk()
		{
			Application.OpenURL (SbsConstants.UPDATE_URL);
		}
    }
}
