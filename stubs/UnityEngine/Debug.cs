// Stand-in for Unity's Debug (engine not available here): log messages to the console and to the Application log callbacks.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	/// <summary>
	/// Logging. Every message is printed to the console and delivered to the handler registered
	/// with Application.RegisterLogCallback as (message, stack trace, type).
	/// </summary>
	public static class Debug
	{
		/// <summary>
		/// A release build runs here.
		/// </summary>
		public static bool isDebugBuild
		{
			get { return false; }
		}

		public static void Log(object message)
		{
			Write(message, LogType.Log);
		}

		public static void Log(object message, Object context)
		{
			Write(message, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Write(message, LogType.Warning);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(message, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Write(message, LogType.Error);
		}

		public static void LogError(object message, Object context)
		{
			Write(message, LogType.Error);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write(string.Format(format, args), LogType.Log);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			Write(string.Format(format, args), LogType.Warning);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Write(string.Format(format, args), LogType.Error);
		}

		/// <summary>
		/// Logs an exception as LogType.Exception: "Type: message" with the exception's stack trace.
		/// </summary>
		public static void LogException(Exception exception)
		{
			string message = exception.GetType().Name + ": " + exception.Message;
			Application.Deliver(message, exception.StackTrace ?? string.Empty, LogType.Exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}

		private static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			string stackTrace = Application.HasLogCallback ? new StackTrace(2, true).ToString() : string.Empty;
			Application.Deliver(text, stackTrace, type);
		}
	}
}
