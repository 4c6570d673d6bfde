/*
 * Downloads the injected episode with a longer timeout than general assets, and skips bundled
 * episodes. A failed download keeps the command retained and shows the retry popup; only a result
 * naming this episode ends it.
 */
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Service.CDNService;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Controller.CDNService
{
	public class DownloadEpisodeCommand : DownloadGeneralAssetsCommand
	{
		[Inject]
		public override string EpisodeId { get; set; }

		protected override int Timeout
		{
			get
			{
				return 5;
			}
		}

		protected override bool ShouldDownload
		{
			get
			{
				return !GameConstants.IsBundledEpisode(EpisodeId);
			}
		}

		private float _timeoutTime;

		protected override void HandleDownloadFinished(string result)
		{
			// Null means failure. A result that is neither null nor this id changes nothing, and
			// the command stays retained.
			if (result == null)
			{
                AlsanorDebug.LogWarning("Failed downloading " + EpisodeId);
				ShowPopup(true);
			}
			else if (result == EpisodeId)
			{
				AlsanorDebug.Log("done downloading " + EpisodeId);
				AAContentManager.ProgressUpdated -= HandleProgressUpdated;
				ShowDownloadProgressSignal.Dispatch(false, 0);
				Release();
			}
		}
	}
}
