/*
 * Unity component that passes its Awake, Start, Update and pause callbacks on to the registered
 * receivers, in the order they were added. On Awake it keeps its object alive across scene loads,
 * renames the object and attaches a GoogleAdIdReceiver. It also registers itself as
 * Tracking.lifeCycleDispatcher.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Tracking.Parameters;

namespace Alsanor.Tracking
{
    public class TrackingLifeCycleDispatcher : MonoBehaviour
    {
        private const string GAME_OBJECT_NAME = "TrackingLifeCycle";

        private List<ILifeCycleReceiver> _receivers = new List<ILifeCycleReceiver>();

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);

            transform.name = GAME_OBJECT_NAME;

            gameObject.AddComponent<GoogleAdIdReceiver>();

            // Only receivers already in the list when this runs get the Awake call; receivers
            // added later first hear from Start or Update.
            Tracking.lifeCycleDispatcher = this;

            // Each loop reads the count once, so a receiver added during a dispatch is first
            // called on the next one.
            int count = _receivers.Count;
            for (int i = 0; i < count; i++)
            {
                ILifeCycleReceiver receiver = _receivers[i];
                receiver.Awake();
            }
        }

        private void Start()
        {
            int count = _receivers.Count;
            for (int i = 0; i < count; i++)
            {
                ILifeCycleReceiver receiver = _receivers[i];
                receiver.Start();
            }
        }

        private void Update()
        {
            // Every receiver gets the same frame delta, in seconds.
            float deltaTime = Time.deltaTime;

            int count = _receivers.Count;
            for (int i = 0; i < count; i++)
            {
                ILifeCycleReceiver receiver = _receivers[i];
                receiver.Update(deltaTime);
            }
        }

        private void OnApplicationPause(bool paused)
        {
            int count = _receivers.Count;
            for (int i = 0; i < count; i++)
            {
                ILifeCycleReceiver receiver = _receivers[i];
                receiver.OnApplicationPause(paused);
            }
        }

        public void AddReceiver(ILifeCycleReceiver receiver)
        {
            _receivers.Add(receiver);
        }

        public void RemoveReceiver(ILifeCycleReceiver receiver)
        {
            _receivers.Remove(receiver);
        }
    }
}
