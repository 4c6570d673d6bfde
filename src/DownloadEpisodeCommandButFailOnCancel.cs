/*
 * Episode download whose cancel button fails the command instead of releasing it.
 */
using Alsanor.HiddenGame.Controller.CDNService;

public class DownloadEpisodeCommandButFailOnCancel : DownloadEpisodeCommand
{
	public override bool ReleaseOnCancel
	{
		get
		{
			return false;
		}
	}
}
