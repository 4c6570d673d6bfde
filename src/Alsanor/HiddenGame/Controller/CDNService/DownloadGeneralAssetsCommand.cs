/*
 * Downloads a content package through AAContentManager after fading to the loading menu, and keeps
 * the command retained until the download finishes or the user cancels. By default the package is
 * aa_general, and it downloads only when the player's current episode is not bundled. Progress
 * events drive the download label. The popup offers try-again and cancel buttons plus the
 * mobile-download toggle.
 */
using UnityEngine.Events;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Service.CDNService;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Controller.CDNService
{
	public class DownloadGeneralAssetsCommand : ADownloadCommand
	{
		/// <summary>
		/// Left null until first read, when EpisodeId fills in aa_general.
		/// </summary>
		public string _episodeId;

		[Inject]
		public AAContentManager AAContentManager { get; set; }

		[Inject]
		public ShowLoadingMenuSignal ShowLoadingMenuSignal { get; set; }

		[Inject]
		public ShowDownloadProgressSignal ShowDownloadProgressSignal { get; set; }

		public virtual string EpisodeId
		{
			get
			{
				if(_episodeId == null)
				{
					_episodeId = "aa_general";
				}
				return _episodeId;
			}
			set { _episodeId = value; }
		}

		public virtual bool ReleaseOnCancel
		{
			get { return true; }
		}

		protected virtual bool ShouldDownload
		{
			get
			{
				return !GameConstants.IsBundledEpisode(Player.CurrentEpisodeId);
			}
		}

		protected override PopupConfig popup
		{
			get
			{
				// Callbacks are built once per command. Button and toggle states are rebuilt on
				// each read, so the toggle shows the current mobile-download setting.
				if(_popup.buttonCallbacks == null)
				{
					_popup.id = GenericPopUpId.InternetRequired;
					_popup.buttonCallbacks = new[]
					{
						new UnityAction(HandleTryAgain),
						new UnityAction(HandleCanceled),
					};
					_popup.toggleCallbacks = new[]
					{
						new UnityAction<bool>(HandlePopupToggleChanged),
					};
				}

				_popup.buttonStates = new[]
				{
					true,
					true,
				};

				_popup.toggleStates = new[]
				{
					GameSettings.AllowMobileDownloads
				};

				return _popup;
			}
		}

		public override void Execute()
		{
			if(ShouldDownload)
			{
				TryStartDownloading();
			}
		}

		protected void TryStartDownloading()
		{
			ShowLoadingMenuSignal.Dispatch(LoadingState.FadeToLoadingMenu);
			// Retained before starting because UpdateEpisode reports through a callback after
			// Execute returns.
			Retain();
			StartDownloading();
		}

		protected virtual void StartDownloading()
		{
			AAContentManager.ProgressUpdated += HandleProgressUpdated;
			AAContentManager.UpdateEpisode(EpisodeId, Timeout, HandleDownloadFinished);
		}

		protected virtual void HandleDownloadFinished(string result)
		{
			if (result == null)
			{
				AlsanorDebug.LogWarning("Failed downloading " + EpisodeId);
			}
			else
			{
				AlsanorDebug.Log("done downloading " + EpisodeId);
			}

			// Here success and failure alike unsubscribe, hide the progress label and release.
			// Subclasses may instead keep the command alive on failure.
			AAContentManager.ProgressUpdated -= HandleProgressUpdated;
			ShowDownloadProgressSignal.Dispatch(false, 0);
			Release();
		}

		protected void HandleTryAgain()
		{
			AlsanorDebug.LogWarning(EpisodeId);
			ShowPopup(false);
			// StartDownloading adds the progress handler again, so the failed try's handler is
			// removed first; ShowPopup(false) has already removed the background listener.
			AAContentManager.ProgressUpdated -= HandleProgressUpdated;
			StartDownloading();
		}

		protected virtual void HandleCanceled()
		{
			ShowLoadingMenuSignal.Dispatch(LoadingState.End);
			ShowPopup(false);
			// Cancel releases by default; when ReleaseOnCancel is false, the command fails
			// instead.
			if (ReleaseOnCancel)
			{
				EpisodeId = Player.CurrentEpisodeId;
				Release();
			}
			else
			{
				Fail();
			}
		}

		protected virtual void HandleProgressUpdated(int filesLeft)
		{
			ShowDownloadProgressSignal.Dispatch(true, filesLeft);
		}
	}
}
