using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Alsanor.Tracking.Parameters
{
	/// <summary>
	/// Builds "http://&lt;host&gt;/&lt;callName&gt;?key=value&amp;..." from a host (host and path,
	/// no scheme) and the call's parameters, in the dictionary's order, URL-escaped. Booleans are
	/// written true/false, numbers in invariant form, null as empty.
	/// </summary>
	public class UrlBuilder
	{
		private readonly string _host;

		public UrlBuilder(string host)
		{
			_host = host.TrimEnd('/');
		}

		public string BuildUrl(string callName, Dictionary<string, object> parameters)
		{
			StringBuilder url = new StringBuilder("http://").Append(_host).Append('/').Append(callName);
			if (parameters != null && parameters.Count > 0)
			{
				char separator = '?';
				foreach (KeyValuePair<string, object> parameter in parameters)
				{
					url.Append(separator).Append(Uri.EscapeDataString(parameter.Key)).Append('=').Append(Uri.EscapeDataString(Format(parameter.Value)));
					separator = '&';
				}
			}
			return url.ToString();
		}

		private static string Format(object value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			if (value is bool)
			{
				return (bool)value ? "true" : "false";
			}
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
