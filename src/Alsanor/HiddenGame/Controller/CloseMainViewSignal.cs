/*
 * Signal type that hands one MainView value to each listener on dispatch.
 */
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller
{
    public class CloseMainViewSignal : Signal<MainView>
    {
    }
}
