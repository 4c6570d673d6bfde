using System;
using System.Collections.Generic;
using Alsanor.Tracking.Parameters;
using Alsanor.Tracking.Tools;
using UnityEngine;

namespace Alsanor.Tracking
{
	/// <summary>
	/// Entry point of the tracking library: Init with the collector host, then Track calls. Every
	/// call carries the base parameters, the session parameters and those of the added providers.
	/// Sessions and rounds are tracked by sessionTracker and roundTracker, which get the app's
	/// lifecycle once a TrackingLifeCycleDispatcher exists.
	/// </summary>
	public static class Tracking
	{
		private static readonly object _lock = new object();
		private static TrackingCore _core;
		private static TrackingLifeCycleDispatcher _lifeCycleDispatcher;
		private static readonly SessionTracker _sessionTracker = new SessionTracker();
		private static readonly RoundTracker _roundTracker = new RoundTracker();
		private static readonly BaseParameters _baseParameters = new BaseParameters();

		/// <summary>
		/// Asked before a session starts; may add parameters to the start call and returns false
		/// while the game can't start a session yet.
		/// </summary>
		public static Func<Dictionary<string, object>, bool> onSessionStart { get; set; }

		/// <summary>
		/// Adds parameters to the session end call.
		/// </summary>
		public static Action<Dictionary<string, object>> onSessionEnd { get; set; }

		public static string sbsUserId { get; set; }

		public static SessionTracker sessionTracker
		{
			get { return _sessionTracker; }
		}

		public static SessionTracker.TrackingStateId sessionTrackerState
		{
			get { return _sessionTracker.trackingState; }
			set { _sessionTracker.trackingState = value; }
		}

		public static RoundTracker roundTracker
		{
			get { return _roundTracker; }
		}

		public static BaseParameters baseParameters
		{
			get { return _baseParameters; }
		}

		/// <summary>
		/// The folder where tracking keeps its files (the app's persistentDataPath).
		/// </summary>
		public static string persistentDataPath
		{
			get { return Application.persistentDataPath; }
		}

		/// <summary>
		/// The dispatcher registers itself here in its Awake; the session tracker then receives
		/// the lifecycle events.
		/// </summary>
		public static TrackingLifeCycleDispatcher lifeCycleDispatcher
		{
			get { return _lifeCycleDispatcher; }
			set
			{
				if (_lifeCycleDispatcher == value)
				{
					return;
				}
				if (_lifeCycleDispatcher != null)
				{
					_lifeCycleDispatcher.RemoveReceiver(_sessionTracker);
				}
				_lifeCycleDispatcher = value;
				if (value != null)
				{
					value.AddReceiver(_sessionTracker);
				}
			}
		}

		/// <summary>
		/// Sets the collector host (host and path, no scheme); before this, Track calls are
		/// dropped with an error.
		/// </summary>
		public static void Init(string hostName)
		{
			TrackingCore core = new TrackingCore(new Sender(persistentDataPath));
			core.Init(hostName);
			core.AddParameterProvider(_baseParameters);
			core.AddParameterProvider(_sessionTracker);
			lock (_lock)
			{
				_core = core;
			}
		}

		public static void AddParameterProvider(IParameterProvider provider)
		{
			TrackingCore core = Core();
			if (core != null)
			{
				core.AddParameterProvider(provider);
			}
		}

		/// <summary>
		/// Sends a call; data (may be null) gets the providers' parameters added.
		/// </summary>
		public static void Track(string callName, Dictionary<string, object> data)
		{
			TrackingCore core = Core();
			if (core == null)
			{
				Log.Error("TRACKING : TRIED TO CALL TRACK WITHOUT INITIALIZATION");
				return;
			}
			core.Track(callName, data);
		}

		public static void TrackIadInstall()
		{
			IadInstall.TrackIadInstall();
		}

		private static TrackingCore Core()
		{
			lock (_lock)
			{
				if (_core == null)
				{
					Log.Error("TRACKING : NOT INITIALIZED");
				}
				return _core;
			}
		}
	}
}
