/*
 * Signal type that passes a MainView and a bool to each listener.
 */
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller
{
    public class LoadMainViewSignal : Signal<MainView, bool>
    {
    }
}
