namespace NativeDialogModes
{
	/// <summary>
	/// List of all NativeDialog modes.
	/// </summary>
    public enum eModes
    {
        /// <summary>
        /// Explicit values keep the numbers stable if modes are reordered or passed to native code.
        /// </summary>
        WEBVIEW_DIALOG_MODE = 0,			// Fullscreen Webview Dialog that starts / stops without Unity being paused.
        FAST_APP_SWITCH_SHARE_DIALOG = 1,	// Switch to native Facebook app for sharing with the user (the app needs to be setup first).
    };
}
