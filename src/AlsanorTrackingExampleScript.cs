/*
 * Example component that sets up tracking in Awake: the host, a provider that adds "myKey" to
 * every call, and hooks for session start and end. Start begins the round tracker's lifecycle. The
 * first Update records round 1 of "levelName" as lost, with the value 100. OnGUI shows two buttons
 * that switch session tracking on and off.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Tracking;
using Alsanor.Tracking.Parameters;

public class AlsanorTrackingExampleScript : MonoBehaviour
{
    private class StandardParameters : IParameterProvider
    {
        public void AddParameters(Dictionary<string, object> data)
        {
            data["myKey"] = "myValue";
        }
    }

    private bool wasRoundTrackingTested = false;
    private object _importantData;

    private void Awake()
    {

        Tracking.Init("test.tracker.example/w");

        StandardParameters standardParameters = new StandardParameters();

        Tracking.AddParameterProvider(standardParameters);

        Tracking.onSessionStart = OnSessionStart;
        Tracking.onSessionEnd = OnSessionEnd;
    }

    void Start()
    {
        Tracking.roundTracker.StartLifecycle(Tracking.persistentDataPath);
    }

    void Update()
    {
        // Set on the first Update; OnSessionStart returns false until this has happened.
        if (_importantData == null)
        {
            _importantData = new object();
        }

        if (!wasRoundTrackingTested)
        {
            Tracking.roundTracker.TrackStartOfRound(1, "levelName", null);
            // Blocks the calling Unity thread for 2500 ms, so that frame stalls and the round
            // start and end are at least that far apart.
            System.Threading.Thread.Sleep(2500);
            Tracking.roundTracker.TrackEndOfRound(1, "levelName", 100, RoundTracker.RoundOutcome.RoundLost, null);
            wasRoundTrackingTested = true;
        }
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(100, 100, 100, 100), "Tracking ON"))
        {
            Tracking.sessionTrackerState = SessionTracker.TrackingStateId.TrackingOn;
        }

        if (GUI.Button(new Rect(100, 250, 100, 100), "Tracking OFF"))
        {
            Tracking.sessionTrackerState = SessionTracker.TrackingStateId.TrackingOff;
        }
    }

    /// <summary>
    /// Returns false while _importantData is still null; otherwise it adds its own key to the
    /// session-start data and returns true.
    /// </summary>
    private bool OnSessionStart(Dictionary<string, object> data)
    {
        if (_importantData == null)
        {
            return false;
        }

        data["my_session_start_parameter"] = "my_value_1";

        return true;
    }

    private void OnSessionEnd(Dictionary<string, object> data)
    {
        data["my_session_end_parameter"] = "my_value_2";
    }
}
