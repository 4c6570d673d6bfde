/*
 * Prefetches the episode after the player's last one, plus the aa_general package, when on Wi-Fi.
 * Execute does not retain the command, so the command ends once Execute returns and the completion
 * is only logged. The popup's retry button is enabled only while the content manager can download.
 */
using UnityEngine;
using UnityEngine.Events;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Service.CDNService;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Controller.CDNService
{
	public class DownloadNextEpisodeCommand : ADownloadCommand
	{
		[Inject]
		public AAContentManager AAContentManager { get; set; }

		[Inject]
		public IEpisodeManager EpisodeManager { get; set; }

		protected override PopupConfig popup
		{
			get
			{
				if(_popup.buttonCallbacks == null)
				{
					_popup.buttonCallbacks = new UnityAction[] {new UnityAction(HandlePopupRetry), new UnityAction(HandlePopupCancel)};
					_popup.id = GenericPopUpId.InternetRequired;
					_popup.toggleCallbacks = new[]
					{
						new UnityAction<bool>(HandlePopupToggleChanged),
					};
				}
				_popup.buttonStates = new[] {AAContentManager.CanDownload, true};

				_popup.toggleStates = new[]
				{
					!GameSettings.AllowMobileDownloads
				};
				return _popup;
			}
		}

		public override void Execute()
		{
			string nextEpisodeId = EpisodeManager.GetNextEpisodeId(Player.LastEpisodeId);
			// Skips when there is no next episode, when it is bundled, or when there is no Wi-Fi.
			if(nextEpisodeId != null && !GameConstants.IsBundledEpisode(nextEpisodeId) && AAContentManager.HasWifi)
			{
				AAContentManager.UpdateEpisode(nextEpisodeId, Timeout, HandleDownloadFinished);
				// The general package is requested with no completion callback.
				AAContentManager.UpdateEpisode("aa_general", Timeout, null);
			}
		}

		private void HandleDownloadFinished(string episodeId)
		{
			if (episodeId != null)
			{
				AlsanorDebug.Log("FINISHED downloading " + episodeId);
			}
			else
			{
				AlsanorDebug.LogWarning("FAILED downloading " + episodeId);
			}
		}

		protected void HandlePopupRetry()
		{
			// Without a connection, Retry leaves the popup open and does nothing.
			if(AAContentManager.HasConnection)
			{
				ShowPopup(false);
				Execute();
				Release();
			}
		}

		protected void HandlePopupCancel()
		{
			ShowPopup(false);
			Release();
		}
	}
}
