/*
 * Routes errors from a Unity app to a native Android error tracker. Init registers a Unity log
 * callback and an AppDomain unhandled-exception handler, so exceptions and error logs are captured
 * automatically only after it runs. The public NotifyError overloads, Assert and both handlers all
 * end in the private string-based NotifyError. That method sets the background flag from the
 * severity and replaces missing metadata with "{}" before calling SbsNativeErrorTracking. Objects
 * registered by key are serialized to JSON as metadata for log-captured, unhandled and
 * string-reported errors, while breadcrumbs, print output and user and device ids go straight to
 * the native side.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Data;
using Alsanor.Services.ErrorTracking.Utility;
using Debug = UnityEngine.Debug;

namespace Alsanor.Services.ErrorTracking
{
    public class SbsErrorTracking
    {
        /// <summary>
        /// Objects registered by key, created on the first registration; while it is null,
        /// GetMetaData returns null and reports carry "{}".
        /// </summary>
        Dictionary<String, object> _objectsToSerialize;

        SbsCore _core;

        /// <summary>
        /// Invoked from the log callback with each parsed exception before that exception is sent
        /// to the native tracker.
        /// </summary>
        public Action<ParsedException> ExceptionCaught;

        string _trackingId;

        public SbsErrorTracking(SbsCore core)
        {
            _core = core;
        }

        public int BreadcrumbsBufferSize { set { SbsNativeErrorTracking.SetBreadcrumbBufferSize(value); } }

        public string TrackingId { get { return _trackingId; } }

        public enum LogSeverity { Fatal = 1, Error = 2, Warning = 3 }

        /// <summary>
        /// Initializes the error tracking. Automaticaly catches all thrown exceptions and sends them to tracking
        /// </summary>
        public void Init(string trackingId = null)
        {
            // Without an explicit id the core's unique device id is used; it is stored so that
            // TrackingId returns the id that was actually sent.
            if (trackingId == null)
                trackingId = _core.UniqueDeviceId;

            _trackingId = trackingId;

            SbsNativeErrorTracking.InitErrorTracking(_core.Credentials.sbs_id, trackingId);

            Application.RegisterLogCallback(HandleLog);
            AppDomain.CurrentDomain.UnhandledException += HandleUnhandledException;
        }

        public void AddSbsCredentialData(string userId, string deviceId)
        {
            SbsNativeErrorTracking.SetSBSUserId(userId);
            SbsNativeErrorTracking.SetSBSDeviceId(deviceId);
        }

        /// <summary>
        /// Metadata here comes only from the passed object, serialized to JSON, and not from the
        /// registered objects.
        /// </summary>
        public void NotifyError(Exception exception, object metaData = null, LogSeverity severity = LogSeverity.Error)
        {
            string jsonString = metaData != null ? Json.Serialize(metaData) : null;
            NotifyError(exception, severity, jsonString);
        }

        public void NotifyError(string error, string message, LogSeverity severity)
        {
            // The stack trace is captured at this call, so it shows the code that reported the
            // error rather than a thrown exception.
            StackTrace st = new StackTrace();
            string stackTrace = ParsingUtility.ParseStackTrace(st.ToString(), ParsingUtility.ParseType.EnvironmentStackTrace);
            NotifyError(error, message, stackTrace, severity, GetMetaData());
        }

        public void AssertFatal(bool condition, string msg = "")
        {
            if (!condition)
                throw new AssertException("Assertion failed: " + msg);
        }

        /// <summary>
        /// Reports a failed check as a Warning without throwing and returns the condition so
        /// callers can branch on it.
        /// </summary>
        public bool Assert(bool condition, string msg = "")
        {
            if (!condition)
                NotifyError(new AssertException("Assertion failed: " + msg), null, LogSeverity.Warning);
            return condition;
        }

        public void RegisterObjectToSerialize(string key, object obj)
        {
            if (_objectsToSerialize == null) _objectsToSerialize = new Dictionary<string, object>();
            // Dictionary.Add throws ArgumentException if the key is already registered, so
            // unregister a key before registering it again.
            _objectsToSerialize.Add(key, obj);
        }

        public void UnregisterObjectToSerialize(string key)
        {
            if (_objectsToSerialize != null) _objectsToSerialize.Remove(key);
        }

        public void AddBreadcrumb(string message)
        {
            SbsNativeErrorTracking.AddBreadcrumb(message);
        }

		public void Print(string message)
		{
			SbsNativeErrorTracking.Print(message);
		}

        private void HandleUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Print ("[HANDLE UNHANDLED EXCEPTION]");
            // An ExceptionObject that is not an Exception becomes null here, and the Exception
            // overload then sends nothing.
            NotifyError(e.ExceptionObject as Exception, LogSeverity.Error, GetMetaData());
        }

        private void HandleLog(String logString, String stackTrace, LogType type)
        {
            // Only Exception and Error log types are reported, always with Fatal severity;
            // warnings and plain logs pass through untouched.
            if (type == LogType.Exception || type == LogType.Error)
            {
                ParsedException parsedException = ParsingUtility.ParseExceptionLog(logString);
                parsedException.stackTrace = stackTrace;
                if (ExceptionCaught != null)
                    ExceptionCaught(parsedException);
                NotifyError(parsedException.errorClass, parsedException.errorMessage, ParsingUtility.ParseStackTrace(stackTrace, ParsingUtility.ParseType.LogStackTrace), LogSeverity.Fatal, GetMetaData());
            }
        }

        private void NotifyError(string errorClass, string message, string stackTrace, LogSeverity severity, string metaData)
        {
            // Fatal (1) gives false; Error (2) and Warning (3) give true.
            bool inBackground = (severity > LogSeverity.Fatal);
            metaData = (metaData == null || metaData == string.Empty) ? "{}" : metaData;

            SbsNativeErrorTracking.NotifyError(errorClass, message, stackTrace, metaData, inBackground, (int)severity);
        }

        private void NotifyError(Exception e, LogSeverity severity, string metaData)
        {
            if (e != null)
            {
                // An exception that was created but never thrown has no StackTrace, so the current
                // environment stack is parsed instead.
                string stackTrace = (e.StackTrace == null) ? ParsingUtility.ParseStackTrace(System.Environment.StackTrace, ParsingUtility.ParseType.EnvironmentStackTrace) :
                                                             ParsingUtility.ParseStackTrace(e.StackTrace, ParsingUtility.ParseType.UnhandledExceptionStackTrace);

                NotifyError(e.GetType().ToString(), e.Message, stackTrace, severity, metaData);
            }
        }
        private string GetMetaData()
        {
            string jsonString = null;

            if (_objectsToSerialize != null)
            {
                jsonString = Json.Serialize(_objectsToSerialize);
            }

            return jsonString;
        }
    }
}
