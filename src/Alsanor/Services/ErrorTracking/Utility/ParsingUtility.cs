using System;
using System.Collections.Generic;

namespace Alsanor.Services.ErrorTracking.Utility
{
	/// <summary>
	/// Turns Unity's log lines and .NET stack traces into the shape the error tracker takes.
	/// </summary>
	public static class ParsingUtility
	{
		/// <summary>
		/// Where a stack trace comes from: Environment/StackTrace text ("  at A.B () ..."), Unity's
		/// log callback ("A:B ()" lines) or an exception's StackTrace.
		/// </summary>
		public enum ParseType
		{
			EnvironmentStackTrace,
			LogStackTrace,
			UnhandledExceptionStackTrace
		}

		/// <summary>
		/// Splits a log line "ErrorClass: message" into class and message; a line without a class
		/// gives the class "Error" and the whole line as message.
		/// </summary>
		public static ParsedException ParseExceptionLog(string log)
		{
			var parsed = new ParsedException();
			log = log ?? string.Empty;
			int separator = log.IndexOf(": ", StringComparison.Ordinal);
			string candidate = separator > 0 ? log.Substring(0, separator) : null;
			if (candidate != null && candidate.IndexOf(' ') < 0)
			{
				parsed.errorClass = candidate;
				parsed.errorMessage = log.Substring(separator + 2);
			}
			else
			{
				parsed.errorClass = "Error";
				parsed.errorMessage = log;
			}
			return parsed;
		}

		/// <summary>
		/// One frame per line, trimmed, without the leading "at " and without empty lines. For an
		/// environment stack trace the frames of the trace-taking itself (System.Environment,
		/// System.Diagnostics.StackTrace) are dropped.
		/// </summary>
		public static string ParseStackTrace(string stackTrace, ParseType type)
		{
			if (string.IsNullOrEmpty(stackTrace))
			{
				return string.Empty;
			}
			var frames = new List<string>();
			foreach (string rawLine in stackTrace.Split('\n'))
			{
				string line = rawLine.Trim();
				if (line.StartsWith("at ", StringComparison.Ordinal))
				{
					line = line.Substring(3);
				}
				if (line.Length == 0)
				{
					continue;
				}
				if (type == ParseType.EnvironmentStackTrace &&
					(line.StartsWith("System.Environment", StringComparison.Ordinal) || line.StartsWith("System.Diagnostics.StackTrace", StringComparison.Ordinal)))
				{
					continue;
				}
				frames.Add(line);
			}
			return string.Join("\n", frames.ToArray());
		}
	}
}
