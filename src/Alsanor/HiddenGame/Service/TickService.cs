/*
 * Broadcasts Unity's per-frame delta time to FrameUpdateSignal listeners on each Update; the
 * signal exists only after Awake, so subscribe afterwards.
 */
namespace Alsanor.HiddenGame.Service
{
    using strange.extensions.signal.impl;
    using UnityEngine;

    public class TickService : MonoBehaviour, ITickService
    {
        public Signal<float> FrameUpdateSignal { get; private set; }

        private void Awake()
        {
            this.FrameUpdateSignal = new Signal<float>();
        }

        private void Update()
        {
            this.FrameUpdateSignal.Dispatch(Time.deltaTime);
        }
    }
}
