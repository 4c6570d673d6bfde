/*
 * Carries a bool and a PopupConfig; TryTriggerNotificationsPopupCommand dispatches true to show
 * its popup and false from its button handlers.
 */
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Controller
{
    public class ShowGenericPopupSignal : Signal<bool, PopupConfig>
    {
    }
}
