/*
 * Declares a config source that exposes fetched key–value configs, update and bundled-only flags,
 * and entry points to initialise and fetch.
 */
using System.Collections.Generic;
using Promises;

namespace Alsanor.HiddenGame.Service.Configuration
{
	public interface IConfigService
	{
		bool HasToForceUpdate { get; }
		bool UpdatePending { get; set; }
		bool BundledOnly { get; set; }
		IDictionary<string, string> Configs { get; }
		void FetchConfigs(bool forceFetch);
		
		void Init();
	}
}
