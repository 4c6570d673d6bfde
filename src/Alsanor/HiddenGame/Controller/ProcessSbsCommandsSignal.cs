/*
 * Parameterless signal type with no payload for its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Controller
{
    public class ProcessSbsCommandsSignal : Signal { }
}
