/*
 * Declares access to A/B test groups: list them, read or override the group for a named test, and
 * get tracking data.
 */
using UnityEngine;

using Alsanor.Services.Facebook;
using Alsanor.Services.Core.Data;
using Alsanor.Services.KeyValueStore;

using Promises;

namespace Alsanor.Services.ConfigService.ABTesting
{
	public interface ISbsABTesting
	{
		string trackingData { get; }
		string[] GetAllGroups();
		string GetAllGroupsAsString();
		string GetGroupForABTest(string abTestname);
		void ChangeGroupForABTest(string abTestName, string toGroup);
	}
}
