/*
 * Holds challenge settings read from one JSON config: file-part counts per episode with defaults
 * for episodes beyond the list, a drop-chance array, and a flat array of chance and amount pairs.
 * UpdateConfig must run before any query, because the fields stay null until it fills them, and
 * each call replaces all of them.
 */
using System;
using System.Collections.Generic;
using Alsanor.Services.Core.Data;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Service.Configuration
{
    public class ChallengeConfigManager : IConfigHolder
    {
        #region Config models

        private class ChallengeConfigTemplate
        {
            public int defaultFirstChallengeFileParts;
            public int defaultSecondChallengeFileParts;
            public int[] filePartsDropChances;
            /// <summary>
            /// Flat pairs: each even index holds a chance and the next odd index holds the
            /// file-part amount; DropAmountChance reads it two values at a time.
            /// </summary>
            public int[] dropAmountChance;
            public ChallengeEpisodeConfig[] episodes;
        }

        private class ChallengeEpisodeConfig
        {
            public int firstChallengeFileParts;
            public int secondChallengeFileParts;
        }

        #endregion

        private List<ChallengeEpisodeConfig> _challengeConfig;

        private int _defaultFirstChallengeFileParts;
        private int _defaultSecondChallengeFileParts;
        private int[] _filePartsDropChances;
        private int[] _dropAmountChance;

        public int DefaultFirstChallengeFileParts { get { return _defaultFirstChallengeFileParts; } }
        public int DefaultSecondChallengeFileParts { get { return _defaultSecondChallengeFileParts; } }

        // query methods

        public int GetFirstChallengeFileParts(int episode)
        {
            // The episode is a zero-based list index; with three configured entries, episode 3
            // returns the default count.
            if (_challengeConfig.Count > episode)
            {
                return _challengeConfig[episode].firstChallengeFileParts;
            }
            return _defaultFirstChallengeFileParts;
        }

        public int GetSecondChallengeFileParts(int episode)
        {
            if (_challengeConfig.Count > episode)
            {
                return _challengeConfig[episode].secondChallengeFileParts;
            }
            return _defaultSecondChallengeFileParts;
        }

		public int[] FilePartsDropChances { get { return _filePartsDropChances; }}

        public List<KeyValuePair<int, Reward>> DropAmountChance
        {
            get
            {
                // A new list is built on each read. Example: [50, 1, 30, 2] gives chance 50 for 1
                // file part and chance 30 for 2 file parts.
                List<KeyValuePair<int, Reward>> dropAmountList = new List<KeyValuePair<int, Reward>>();
                for (int i = 0; i < _dropAmountChance.Length; i += 2)
                {
                    var reward = new KeyValuePair<int, Reward>(
                        _dropAmountChance[i],
                        new Reward(PlayerItem.FilePart, _dropAmountChance[i + 1])
                    );
                    dropAmountList.Add(reward);
                }
                return dropAmountList;
            }
        }
        // init

        public void UpdateConfig(String json)
        {
            var template = Json.Deserialize<ChallengeConfigTemplate>(json);

            _defaultFirstChallengeFileParts = template.defaultFirstChallengeFileParts;
            _defaultSecondChallengeFileParts = template.defaultSecondChallengeFileParts;
            _filePartsDropChances = template.filePartsDropChances;
            _dropAmountChance = template.dropAmountChance;

            // The per-episode list is rebuilt from scratch, so episodes missing from the new JSON
            // fall back to the defaults.
            _challengeConfig = new List<ChallengeEpisodeConfig>();
            for (int i = 0; i < template.episodes.Length; i++)
            {
                _challengeConfig.Add(template.episodes[i]);
            }
        }
    }
}
