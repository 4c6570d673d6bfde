/*
 * Declares a signal carrying a PlayerItem and an int, plus a parameterless companion signal type.
 */
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Controller
{
    public class ShowSpendItemMenuSignal : Signal<PlayerItem, int>
    {
    }

    public class SpendItemAnimationCompletedSignal : Signal
    {
    }
}
