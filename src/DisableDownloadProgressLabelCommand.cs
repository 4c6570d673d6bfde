/*
 * Hides the download progress label by dispatching false with zero files left.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Controller;

public class DisableDownloadProgressLabelCommand : Command
{
	[Inject]
	public ShowDownloadProgressSignal ShowDownloadProgressSignal { get; set; }

	public override void Execute()
	{
		ShowDownloadProgressSignal.Dispatch(false, 0);
	}
}
