/*
 * Holds gameplay tuning that UpdateConfig parses from one JSON object and exposes it as
 * properties: hint reach in scenes, drop chances, the energy refill cap, the rating prompt filter
 * and task rewards. Flat integer arrays in the JSON are read as pairs and turned into Reward
 * objects on each get. The getters dereference the parsed object and its sections without null
 * checks, so UpdateConfig must run first and each section that is read must be present.
 * RatingFilter is the exception and falls back to defaults.
 */
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Service.Configuration
{
	public class GenericConfigurationManager : IConfigHolder
	{
		/// <summary>
		/// Public because RatingFilter hands it out; array fields start empty and ints at zero,
		/// which is what the fallback in RatingFilter returns.
		/// </summary>
		public class RatingFilterConfig
		{
			public string[] disabledForVersions = new string[]{};

			public int consecutivePlayingDays;

			public int sessionsPerDay;
			public int puzzleTimeElapsedThreshold;
			public int maxPlayedSessions;
			public string[] androidAchievements = new string[]{};
			public string[] iosAchievements = new string[]{};
			public string showAtEndOfEpisodeId;
		}

		/// <summary>
		/// Shape of the parsed JSON document, with one field per top-level section.
		/// </summary>
		private class GenericConfigTemplate{
			public HOSceneConfig HOScene;
			public ItemsDropChanceConfig ItemsDropChance;
			public int[] StandardTaskRewards;
			public int[] RandomTaskRewards;
			public int MaxEnergyForRefill;
			public RatingFilterConfig RatingFilter;
		}

		private class HOSceneConfig
		{
			public int superHintAffectedObjects;
		}

		private class ItemsDropChanceConfig
		{
			public int[] EnergyDropChance;
			public int[] HintDropChance;
			public int[] CashDropChance;
			public int[] EnergyDropAmountChance;
			public int[] HintDropAmountChance;
			public int[] CashDropAmountChance;

		}

		private class RewardConfig
		{
			public int[] Rewards;
		}

		private GenericConfigTemplate _genericConfigurations;


		public GenericConfigurationManager()
		{
		}

		public void UpdateConfig(string json)
		{
			AlsanorDebug.Log("UpdateConfig runs");
			// Replaces all sections at once; earlier values are not merged.
			_genericConfigurations = Services.Core.Data.Json.Deserialize<GenericConfigTemplate>(json, false);
		}

		/// <summary>
		/// A new default instance is made on every get while the section is absent, so changes made
		/// to it are not kept.
		/// </summary>
		public RatingFilterConfig RatingFilter{get{ return _genericConfigurations.RatingFilter ?? new RatingFilterConfig();}}


		public int SuperHintNumberOfAffectedObjects
		{
			get { return _genericConfigurations.HOScene.superHintAffectedObjects; }
		}

		public int[] EnergyDropChance
		{
			get { return _genericConfigurations.ItemsDropChance.EnergyDropChance; }
		}

		public int MaxEnergyForRefill
		{
			get { return _genericConfigurations.MaxEnergyForRefill; }
		}

		public List<KeyValuePair<int, Reward>> EnergyDropAmountChance
		{
			get
			{
				var list = new List<KeyValuePair<int, Reward>>();
				// Reads [key, amount] pairs: [70, 1, 30, 3] gives (70, 1 Energy) and (30, 3
				// Energy); an odd-length array throws on the last i + 1.
				for (int i = 0; i < _genericConfigurations.ItemsDropChance.EnergyDropAmountChance.Length; i += 2)
				{
					var dropAmountChance = new KeyValuePair<int, Reward>
					(_genericConfigurations.ItemsDropChance.EnergyDropAmountChance[i],
						new Reward(PlayerItem.Energy, _genericConfigurations.ItemsDropChance.EnergyDropAmountChance[i + 1]));
					list.Add(dropAmountChance);
				}
				return list;
			}
		}

		public int[] HintDropChance
		{
			get { return _genericConfigurations.ItemsDropChance.HintDropChance; }
		}

		public List<KeyValuePair<int, Reward>> HintDropAmountChance
		{
			get
			{
				var list = new List<KeyValuePair<int, Reward>>();
				// Same pair layout as EnergyDropAmountChance, with HintToken rewards.
				for (int i = 0; i < _genericConfigurations.ItemsDropChance.HintDropAmountChance.Length; i += 2)
				{
					var dropAmountChance = new KeyValuePair<int, Reward>
					(_genericConfigurations.ItemsDropChance.HintDropAmountChance[i],
						new Reward(PlayerItem.HintToken, _genericConfigurations.ItemsDropChance.HintDropAmountChance[i + 1]));
					list.Add(dropAmountChance);
				}
				return list;
			}
		}

		public int[] CashDropChance
		{
			get { return _genericConfigurations.ItemsDropChance.CashDropChance; }
		}

		public List<KeyValuePair<int, Reward>> CashDropAmountChance
		{
			get
			{
				var list = new List<KeyValuePair<int, Reward>>();
				// Same pair layout, with Cash rewards.
				for (int i = 0; i < _genericConfigurations.ItemsDropChance.CashDropAmountChance.Length; i += 2)
				{
					var dropAmountChance = new KeyValuePair<int, Reward>
						(_genericConfigurations.ItemsDropChance.CashDropAmountChance[i],
						new Reward(PlayerItem.Cash, _genericConfigurations.ItemsDropChance.CashDropAmountChance[i + 1]));
					list.Add(dropAmountChance);
				}
				return list;
			}
		}

		public List<Reward> StandardTaskRewards
		{
			get
			{
				var list = new List<Reward>();
				// Reads pairs of [item code, amount] and casts the code to PlayerItem: [2, 5]
				// gives 5 of item 2; an odd length throws.
				for (int i = 0; i < _genericConfigurations.StandardTaskRewards.Length; i += 2)
				{
					var reward = new Reward((PlayerItem)_genericConfigurations.StandardTaskRewards[i], _genericConfigurations.StandardTaskRewards[i + 1]);
					list.Add(reward);
				}
				return list;
			}
		}

		public List<Reward> RandomTaskRewards
		{
			get
			{
				var list = new List<Reward>();
				// Same pair layout as StandardTaskRewards.
				for (int i = 0; i < _genericConfigurations.RandomTaskRewards.Length; i += 2)
				{
					var reward = new Reward((PlayerItem)_genericConfigurations.RandomTaskRewards[i], _genericConfigurations.RandomTaskRewards[i + 1]);
					list.Add(reward);
				}
				return list;
			}
		}
	}
}
