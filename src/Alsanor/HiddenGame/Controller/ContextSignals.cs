/*
 * Declares a signal carrying a HiddenBaseContext and two empty subclasses of it, so listeners and
 * bindings can tell the two context events apart by type alone.
 */
using UnityEngine;
using AlsanorDebug = Alsanor.Core.AlsanorDebug;
using UnityEngine.SceneManagement;
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Setup;
using Alsanor.HiddenGame.Util;

namespace Alsanor.HiddenGame.Controller
{
    public class ContextActionSignal : Signal<HiddenBaseContext>
    {

    }

    public class ContextStartedSignal : ContextActionSignal
    {

    }

    public class ContextExitedSignal : ContextActionSignal
    {

    }
}
