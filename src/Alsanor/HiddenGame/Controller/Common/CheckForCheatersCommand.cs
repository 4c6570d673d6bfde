/*
 * Holds a lazily built, localized warning popup with one button, and the handler for that button.
 * The player, server time and UI flow services are injected alongside it. The button handler hides
 * the popup, ends the loading screen when all main views have started, and releases the command.
 */
using UnityEngine;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Controller.Common
{
	/// <summary>
	/// Check for cheaters.
	/// </summary>
	public class CheckForCheatersCommand : Command
	{
		private const int BUFFER = 600;

		private PopupConfig _popupConfig;
		private PopupConfig PopupConfig
		{
			get{
				// A null callbacks array marks the config as not yet built, so the localized texts
				// are looked up on first access and then reused by the same command instance.
				if (_popupConfig.buttonCallbacks == null) 
				{
					_popupConfig.id = GenericPopUpId.GenericPopup;
					_popupConfig.buttonCallbacks = new UnityEngine.Events.UnityAction[]{ HandleButtonOk };
					_popupConfig.buttonCaptions = new string[] {Localization.GetText("cheater.warning.button")};
					_popupConfig.message = Localization.GetText("cheater.warning.title");
					_popupConfig.body = Localization.GetText("cheater.warning.body");
				}
				return _popupConfig;
			}
		}

		/// <summary>
		/// The injected Player.
		/// </summary>
		[Inject]
		public Player Player { get; set; }

		/// <summary>
		/// The injected ServerTimeService.
		/// </summary>
		[Inject]
		public ITimeService ServerTimeService { get; set; }

		/// <summary>
		/// The injected ShowGenericPopupSignal.
		/// </summary>
		[Inject]
		public ShowGenericPopupSignal ShowGenericPopupSignal { get; set; }

		/// <summary>
		/// The injected ShowLoadingMenuSignal.
		/// </summary>
		[Inject]
		public ShowLoadingMenuSignal ShowLoadingMenuSignal { get; set; }

		/// <summary>
		/// The injected SaveCurrentPlayerSignal.
		/// </summary>
		[Inject]
		public SaveCurrentPlayerSignal SaveCurrentPlayerSignal { get; set; }

		/// <summary>
		/// The injected UIFlowModel.
		/// </summary>
		[Inject]
		public UIFlowModel UIFlowModel { get; set; }

		/// <summary>
		/// The server's current time, converted to an int epoch time by the threadsafe time helper.
		/// </summary>
		private int CurrentTime{ 
			get{
				return Alsanor.Threadsafe.Time.EpochTime(ServerTimeService.CurrentTime);
			}
		}

		#region implemented abstract members of ICommand

		public override void Execute ()
		{
		}

		private void HandleButtonOk()
		{
			// Passing false with the same config hides the popup that this config describes.
			ShowGenericPopupSignal.Dispatch(false, PopupConfig);

			if(UIFlowModel.AllMainViewsStarted) ShowLoadingMenuSignal.Dispatch(LoadingState.End);
			Release();
		}

		#endregion
	}
}
