/*
 * Checks for an install at most until a marker file exists in the tracking data path.
 * TrackIadInstall creates a GameObject that survives scene loads, adds this component and starts
 * the check, passing the name HandleCallback. HandleCallback parses the result and sends a "macd"
 * event with network "iad" when it is true. It then writes the marker. The component's coroutine
 * checks for the marker once a second and destroys the object once it appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Alsanor.Tracking.Tools;

namespace Alsanor.Tracking
{
    public class IadInstall : MonoBehaviour
    {
        private const string NAME = "IadInstall";

        private static String PathToState
        {
            get { return Tracking.persistentDataPath + "/IadInstall"; }
        }

        /// <summary>
        /// The marker is an empty file that means done when it exists; setting false does nothing
        /// and never deletes it.
        /// </summary>
        private static bool IsDone
        {
            get { return File.Exists(PathToState); }
            set
            {
                if (value)
                {
                    File.WriteAllText(PathToState, string.Empty);
                }
            }
        }

        private static void CheckIsIadInstall(string callbackObject, string callbackMethodName)
        {

        }

        public static void TrackIadInstall()
        {
            if (!IsDone)
            {
                GameObject go = new GameObject(NAME);
                DontDestroyOnLoad(go);
                go.AddComponent<IadInstall>();
                CheckIsIadInstall(NAME, "HandleCallback");
            }
        }

        void Awake()
        {
            StartCoroutine(DestroyRoutine());
        }

        private IEnumerator DestroyRoutine()
        {
            while (!IsDone)
            {
                yield return new WaitForSeconds(1);
            }
            Destroy(gameObject);
        }

        private void HandleCallback(String result)
        {
            // Boolean.Parse accepts only "true" or "false", ignoring case, and throws on anything
            // else; in that case IsDone is never set, so the marker is not written.
            bool isIadInstall = Boolean.Parse(result);
            if (isIadInstall)
            {
                Dictionary<string, object> data = new Dictionary<string, object>();
                data["network"] = "iad";
                Tracking.Track("macd", data);
            }
            IsDone = true;
        }
    }
}
