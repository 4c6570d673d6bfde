/*
 * Loads mastery config JSON and resolves, for one episode, the mastery score arrays per scene. It
 * picks the first mapping that lists the episode, or else the mapping that lists "_default" as an
 * episode. Each scene's index then selects an entry of masteryScoreRequirements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace Alsanor.HiddenGame.Service.Configuration
{
	public class EpisodeMasteryConfigManager : IConfigHolder {
		private const string DEFAULT_MAPPING_ID = "_default";


		private EpisodeMasteryConfig _config;

		public class EpisodeMasteryConfig {
			public List<EpisodeMasteryMapping> episodeMasteryMappings = new List<EpisodeMasteryMapping>();
			public List<MasteryScoreRequirement> masteryScoreRequirements = new List<MasteryScoreRequirement>();
		}

		public class EpisodeMasteryMapping {
			/// <summary>
			/// LitJson skips this field both ways, so name is never read from or written to JSON.
			/// </summary>
			[JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
			public string name;

			public List<string> episodes = new List<string>();
			public Dictionary<string, int> masteryScoreRequirementsIndicesPerScene = new Dictionary<string, int>();
		}

		public class MasteryScoreRequirement {
			public int[] scores;
		}

		public void UpdateConfig(string json) {
			_config = Alsanor.Services.Core.Data.Json.Deserialize<EpisodeMasteryConfig> (json, false);
		}


		public Dictionary<string, int[]> GetMasteryScoreRequirementsEntryForEpisode(string episodeId) {
			var tmp = _config.episodeMasteryMappings.Find(e => e.episodes.Contains(episodeId));
			if(tmp == null){
				// If no mapping lists the default id either, tmp stays null and the next line
				// throws NullReferenceException.
				tmp = _config.episodeMasteryMappings.Find(e => e.episodes.Contains(DEFAULT_MAPPING_ID));
			}
			
			// Example: a scene key mapped to 2 yields masteryScoreRequirements[2].scores; the
			// arrays are shared references, so changing one changes the config.
			return tmp.masteryScoreRequirementsIndicesPerScene.ToDictionary(
				kvp => kvp.Key,
				kvp => _config.masteryScoreRequirements[kvp.Value].scores
			);
		}

	}
}
