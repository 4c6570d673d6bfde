using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.Services.Core.Data;

namespace Alsanor.HiddenGame.Model.HOGame
{
	/// <summary>
	/// Holds the config "ho_bonus_settings": the numbers of the time and accuracy bonus of a
	/// round, e.g. {"baseTimebonus":60000,"maxTimebonus":5000,"baseAccuracy":1000,"minAccuracy":100}.
	/// </summary>
	public class HOBonusSettingsManager : IConfigHolder
	{
		/// <summary>
		/// Time bonus = baseTimebonus / seconds played (rounded to hundreds), at most maxTimebonus.
		/// Accuracy bonus = baseAccuracy - misses * minAccuracy, at least minAccuracy.
		/// </summary>
		public class HOBonusSettings
		{
			public float baseTimebonus;
			public int maxTimebonus;
			public int baseAccuracy;
			public int minAccuracy;
		}

		public HOBonusSettings Settings { get; private set; }

		public void UpdateConfig(string json)
		{
			Settings = Json.Deserialize<HOBonusSettings>(json);
		}
	}
}
