/*
 * Signal type passing a single bool argument to each listener on dispatch.
 */
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Controller
{
    public class RefreshConfigsSignal : Signal<bool>
    {
    }
}
