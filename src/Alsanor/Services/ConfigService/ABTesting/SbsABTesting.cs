using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Services.ConfigService.ABTesting
{
	/// <summary>
	/// The A/B test groups the player is in, by test name. trackingData lists them as
	/// "test:group" pairs separated by commas, for the tracking calls; empty when the player is in
	/// no test.
	/// </summary>
	public class SbsABTesting : ISbsABTesting
	{
		private readonly Dictionary<string, string> _groups = new Dictionary<string, string>();

		public string trackingData
		{
			get { return GetAllGroupsAsString(); }
		}

		public string[] GetAllGroups()
		{
			lock (_groups)
			{
				return _groups.Select(kvp => kvp.Key + ":" + kvp.Value).ToArray();
			}
		}

		public string GetAllGroupsAsString()
		{
			return string.Join(",", GetAllGroups());
		}

		/// <summary>
		/// Null when the player is in no group of that test.
		/// </summary>
		public string GetGroupForABTest(string abTestname)
		{
			lock (_groups)
			{
				string group;
				return _groups.TryGetValue(abTestname, out group) ? group : null;
			}
		}

		public void ChangeGroupForABTest(string abTestName, string toGroup)
		{
			lock (_groups)
			{
				_groups[abTestName] = toGroup;
			}
		}
	}
}
