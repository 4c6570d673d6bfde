/*
 * Parameterless signal type that adds nothing to the Signal base.
 */
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Controller
{
    public class TriggerSequenceFinishedSignal : Signal
    {

    }
}
