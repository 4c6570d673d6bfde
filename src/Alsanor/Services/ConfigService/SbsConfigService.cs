using System;
using Promises;
using SimpleJSON;
using Alsanor.Services.Core;
using Alsanor.Services.ConfigService.ABTesting;

namespace Alsanor.Services.ConfigService
{
	/// <summary>
	/// The game's remote configs. Init names the environment's public key that fetched configs
	/// must be signed with and whether the bundled configs may stand in; GetConfig then answers a
	/// config (as a JSON node whose ToString is its JSON) and FetchAsync asks the backend for newer
	/// ones.
	/// </summary>
	public class SbsConfigService
	{
		private readonly SbsCore _core;
		private SbsConfigLoader _loader;
		private SbsABTesting _abTesting;

		public SbsConfigService(SbsCore core)
		{
			_core = core;
		}

		public ISbsABTesting Init(string publicKey, bool useBundledConfigs)
		{
			_loader = new SbsConfigLoader(_core, publicKey, useBundledConfigs);
			if (_abTesting == null)
			{
				_abTesting = new SbsABTesting();
			}
			return _abTesting;
		}

		/// <summary>
		/// Null when no config of that name can be had (see SbsConfigLoader.Load).
		/// </summary>
		public JSONNode GetConfig(string name)
		{
			if (_loader == null)
			{
				throw new InvalidOperationException("SbsConfigService.Init must run before GetConfig");
			}
			return _loader.Load(name);
		}

		/// <summary>
		/// Fetches on a worker thread.
		/// </summary>
		public Promise<SbsConfigLoader.FetchResult> FetchAsync()
		{
			if (_loader == null)
			{
				throw new InvalidOperationException("SbsConfigService.Init must run before FetchAsync");
			}
			SbsConfigLoader loader = _loader;
			return Promise.WithAction(() => loader.Fetch());
		}
	}
}
