using System;
using System.Collections.Generic;
using Alsanor.Tracking.Constants;
using Alsanor.Tracking.Parameters;

namespace Alsanor.Tracking
{
	/// <summary>
	/// Tracks sessions: a session starts at Start and at every resume, once onSessionStart (if
	/// set) agrees (it is asked again each frame until it does), and ends when the app is paused.
	/// Each session has an id and a running number; AddParameters adds them, with the session's
	/// length so far, to a call. While tracking is off no session calls are sent.
	/// </summary>
	public class SessionTracker : ILifeCycleReceiver, IParameterProvider
	{
		/// <summary>
		/// Whether session tracking is on.
		/// </summary>
		public enum TrackingStateId
		{
			TrackingOn,
			TrackingOff
		}

		private readonly object _lock = new object();
		private TrackingStateId _trackingState = TrackingStateId.TrackingOn;
		private bool _wantsSession;
		private bool _inSession;
		private string _sessionId;
		private int _sessionNumber;
		private DateTime _sessionStart;

		/// <summary>
		/// Switching sends a tracking stop or start call; switching off ends a running session
		/// without a session end call.
		/// </summary>
		public TrackingStateId trackingState
		{
			get
			{
				lock (_lock)
				{
					return _trackingState;
				}
			}
			set
			{
				lock (_lock)
				{
					if (_trackingState == value)
					{
						return;
					}
					_trackingState = value;
					if (value == TrackingStateId.TrackingOff)
					{
						_inSession = false;
					}
				}
				Tracking.Track(value == TrackingStateId.TrackingOff ? CallId.TRACKING_STOP : CallId.TRACKING_START, null);
			}
		}

		public void AddParameters(Dictionary<string, object> data)
		{
			lock (_lock)
			{
				if (_sessionId == null)
				{
					return;
				}
				data["sid"] = _sessionId;
				data["sn"] = _sessionNumber;
				data["slen"] = (int)(Alsanor.Threadsafe.Time.UtcNow() - _sessionStart).TotalSeconds;
			}
		}

		public void Awake()
		{
		}

		public void Start()
		{
			_wantsSession = true;
			TryStartSession();
		}

		public void Update(float deltaTime)
		{
			if (_wantsSession && !_inSession)
			{
				TryStartSession();
			}
		}

		public void OnApplicationPause(bool paused)
		{
			if (paused)
			{
				_wantsSession = false;
				EndSession();
			}
			else
			{
				_wantsSession = true;
				TryStartSession();
			}
		}

		private void TryStartSession()
		{
			if (_inSession || trackingState == TrackingStateId.TrackingOff)
			{
				return;
			}
			Dictionary<string, object> data = new Dictionary<string, object>();
			if (Tracking.onSessionStart != null && !Tracking.onSessionStart(data))
			{
				return;
			}
			lock (_lock)
			{
				_sessionId = Guid.NewGuid().ToString("N");
				_sessionNumber++;
				_sessionStart = Alsanor.Threadsafe.Time.UtcNow();
				_inSession = true;
			}
			Tracking.Track(CallId.SESSION_START, data);
		}

		private void EndSession()
		{
			if (!_inSession)
			{
				return;
			}
			Dictionary<string, object> data = new Dictionary<string, object>();
			if (Tracking.onSessionEnd != null)
			{
				Tracking.onSessionEnd(data);
			}
			Tracking.Track(CallId.SESSION_END, data);
			_inSession = false;
		}
	}
}
