/*
 * Signal type passing a GameObject and a bool to its listeners.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace Alsanor.HiddenGame.Controller
{
    public class SetUIEventStateSignal : Signal<GameObject, bool>
    {
    }
}
