global using Alsanor.Core;

using System.Collections;
using System.Text;

namespace Alsanor.Core
{
	/// <summary>
	/// The game's logging front: forwards to UnityEngine.Debug. Several values in one call are
	/// logged on one line, separated by " | ".
	/// </summary>
	public static class AlsanorDebug
	{
		public static void Log(params object[] values)
		{
			UnityEngine.Debug.Log(Join(values));
		}

		public static void LogWarning(params object[] values)
		{
			UnityEngine.Debug.LogWarning(Join(values));
		}

		public static void LogError(params object[] values)
		{
			UnityEngine.Debug.LogError(Join(values));
		}

		public static void LogFormatted(string format, params object[] args)
		{
			UnityEngine.Debug.Log(string.Format(format, args));
		}

		public static void LogWarningFormatted(string format, params object[] args)
		{
			UnityEngine.Debug.LogWarning(string.Format(format, args));
		}

		public static void LogErrorFormatted(string format, params object[] args)
		{
			UnityEngine.Debug.LogError(string.Format(format, args));
		}

		/// <summary>
		/// "[a, b, c]" for the items of a collection; "null" for null.
		/// </summary>
		public static string EnumerableToString(IEnumerable items)
		{
			if (items == null)
			{
				return "null";
			}
			StringBuilder text = new StringBuilder("[");
			bool first = true;
			foreach (object item in items)
			{
				if (!first)
				{
					text.Append(", ");
				}
				first = false;
				text.Append(item == null ? "null" : item.ToString());
			}
			return text.Append(']').ToString();
		}

		private static string Join(object[] values)
		{
			if (values == null)
			{
				return "null";
			}
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < values.Length; i++)
			{
				if (i > 0)
				{
					text.Append(" | ");
				}
				text.Append(values[i] == null ? "null" : values[i].ToString());
			}
			return text.ToString();
		}
	}
}
