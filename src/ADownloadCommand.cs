/*
 * Base for the download commands, holding their shared signals and settings and managing the popup
 * each subclass builds in popup. ShowPopup(true) shows it and also re-shows it whenever the app
 * wakes from background. ShowPopup(false) hides it and removes that listener, so the two calls
 * must be paired or the listener stays registered.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Views.Common;

public abstract class ADownloadCommand : Command
{
	[Inject]
	public AwakeFromBackgroundSignal AwakeFromBackgroundSignal { get; set; }

	[Inject]
	public ShowGenericPopupSignal ShowGenericPopupSignal { get; set; }

	[Inject]
	public Player Player { get; set; }

	[Inject]
	public GameSettings GameSettings { get; set; }

	[Inject]
	public ToggleAllowMobileDownloadsSignal ToggleAllowMobileDownloadsSignal { get; set; }

	/// <summary>
	/// Handed to the content manager's download calls; subclasses raise it.
	/// </summary>
	protected virtual int Timeout
	{
		get
		{
			return 3;
		}
	}

	protected abstract PopupConfig popup { get; }

	protected PopupConfig _popup;

	protected void HandleAwakeFromBackground()
	{
		ShowGenericPopupSignal.Dispatch(true, popup);
	}

	protected void ShowPopup(bool state)
	{
		if (state)
		{
			AwakeFromBackgroundSignal.AddListener(HandleAwakeFromBackground);
		}
		else
		{
			AwakeFromBackgroundSignal.RemoveListener(HandleAwakeFromBackground);
		}
		ShowGenericPopupSignal.Dispatch(state, popup);
	}

	protected void HandlePopupToggleChanged(bool state)
	{
		ToggleAllowMobileDownloadsSignal.Dispatch(state);
		// Dispatching the popup again makes its getter rebuild the toggle and button states after
		// the change.
		ShowGenericPopupSignal.Dispatch(true, popup);
	}
}
