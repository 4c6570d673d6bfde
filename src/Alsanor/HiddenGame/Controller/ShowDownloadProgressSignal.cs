/*
 * Signal type whose listeners receive a bool and an int.
 */
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Controller
{
    public class ShowDownloadProgressSignal : Signal<bool, int>
    {
    }
}
