/*
 * Shows a one-time in-app-purchase warning popup with localized Android texts. If the settings say
 * the warning was already seen, the command ends at once. Otherwise it stays retained until the OK
 * button marks the warning as seen, saves the settings, hides the popup and releases the command.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Controller.Common
{
	public class IAPWarning : Command
	{
		private PopupConfig _popupConfig;
		private PopupConfig PopupConfig
		{
			get{
				if (_popupConfig.buttonCallbacks == null) 
				{
					_popupConfig.id = GenericPopUpId.IapWarning;
					_popupConfig.buttonCallbacks = new UnityEngine.Events.UnityAction[]{ HandleButtonOk };
					_popupConfig.buttonCaptions = new string[] {Localization.GetText("mainmenuscene.popup.buttonok")};
					_popupConfig.message = Localization.GetText("iap.warning.popup.title.android");
					_popupConfig.body = Localization.GetText("iap.warning.popup.text.android");
				}
				return _popupConfig;
			}
		}

		[Inject]
		public ShowGenericPopupSignal ShowGenericPopupSignal { get; set; }

		[Inject]
		public GameSettings GameSettings { get; set; }

		[Inject]
		public SaveSettingsSignal SaveSettingsSignal { get; set; }

		public override void Execute()
		{
			if (GameSettings.HasSeenIAPWarning)
				return;

			try
			{
				ShowGenericPopupSignal.Dispatch (true, PopupConfig);
				// Retain runs only if the dispatch did not throw. On failure, the catch logs and
				// releases; since the seen flag stays false, the warning is tried again on the
				// next run.
				Retain ();
			}
			catch (Exception e)
			{
                AlsanorDebug.LogWarning(e.Message);
				Release ();
			}
		}

		private void HandleButtonOk()
		{
			GameSettings.HasSeenIAPWarning = true;
			SaveSettingsSignal.Dispatch ();
			ShowGenericPopupSignal.Dispatch(false, PopupConfig);
			Release();
		}
	}
}
