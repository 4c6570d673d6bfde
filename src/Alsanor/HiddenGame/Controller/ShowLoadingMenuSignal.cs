/*
 * Declares a signal carrying a LoadingState and two further signal types that carry no arguments.
 */
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Controller
{
    public class ShowLoadingMenuSignal : Signal<LoadingState>
    {
    }

    public class LoadingFadeinCompletedSignal : Signal
    {
    }

    public class LoadingFadeoutCompletedSignal : Signal
    {
    }
}
