/*
 * Holds settings for hidden-object scenes and turns a compact table of item codes into item sets
 * for each mastery level. On first read the code table is expanded into a cached nested list, and
 * GetHOItemSetsForMastery indexes that list first by maximum mastery and then by current mastery.
 * The remaining methods run REGEX_CLUE_LAYER over a container id to pull out its item id, the clue
 * that covers it and its animation type.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using static Alsanor.HiddenGame.Model.Player.Setting.Clue;

namespace Alsanor.HiddenGame.Constants
{
    public static class HOConstants
    {
        #region general
        public const float PHONE_ZOOM_FACTOR = 1.3125f;
        #endregion

        #region multiplier
        public const int HIDDEN_OBJECTS_TO_ACTIVATE = 4;
        public const int HIDDEN_ITEM_POINT = 10000;
        public const int MAX_MULTIPLIER = 6;
        /// <summary>
        /// Holds six entries, matching MAX_MULTIPLIER.
        /// </summary>
        public static readonly List<float> DEFAULT_MULTIPLIER_DURATIONS = new List<float> { 6, 5.5f, 5, 4.5f, 4, 4 };
        #endregion

        #region mastery

        /// <summary>
        /// Null until HoItemSetsPerMasteryDict is first read. After that it has the same shape as
        /// the code table, and the null rows are kept so that indexes still line up.
        /// </summary>
        private static List<List<Dictionary<int, List<int>>>> _hoItemSetsPerMasteryDict;

        /// <summary>
        /// Nine entries, matching MAX_MASTERY_LOCK.
        /// </summary>
        public static readonly int[] HO_ITEMS_TO_FIND_PER_MASTERY = { 6, 8, 10, 10, 12, 12, 12, 12, 12, };

        /// <summary>
        /// The outer index is the maximum mastery. Rows 0, 1, 2 and 7 are null and hold no
        /// configuration. Each non-null row k holds k+1 steps, one for each mastery from 0 to k. In
        /// each code the tens digit is the item set and the units digit is the item number, so 31
        /// means set 3, item 1.
        /// </summary>
        private static readonly int[][][] _hoItemSetsPerMasteryArrayPerMaxStars =
             {
            null,
            null,
            null,
			new[] {new [] {10}, new [] {10, 20}, new [] {10, 20, 30, 40}, new [] {10, 20, 30, 40, 50}},
			new[] {new [] {10}, new [] {10, 20, 30}, new [] {10, 11, 20, 21, 30}, new [] {10, 11, 20, 21, 30, 31}, new [] {10, 11, 20, 21, 30, 31, 40}},
			new[] {new [] {10, 20}, new [] {10, 20, 30}, new [] {10, 11, 20, 21, 30}, new [] {10, 11, 20, 21, 30, 31}, new [] {10, 11, 20, 21, 30, 31, 40}, new [] {10, 11, 20, 21, 30, 31, 40, 50}},
			new[] {new [] {10, 20}, new [] {10, 20, 30}, new [] {10, 11, 20, 21, 30}, new [] {10, 11, 20, 21, 30, 31}, new [] {10, 11, 20, 21, 30, 31, 40}, new [] {10, 11, 20, 21, 30, 31, 40, 50}, new [] {10, 11, 20, 21, 30, 31, 40, 41, 50, 51}},
            null,
			new[] {new [] {10, 20}, new [] {10, 20, 30}, new [] {10, 11, 20, 21, 30}, new [] {10, 11, 20, 21, 30, 31}, new [] {10, 11, 20, 21, 30, 31, 40}, new [] {10, 11, 20, 21, 30, 31, 40, 50}, new [] {10, 11, 20, 21, 30, 31, 40, 41, 50, 51}, new [] {10, 11, 20, 21, 30, 31, 40, 41, 50, 51, 60, 61}, new [] {10, 11, 20, 21, 30, 31, 40, 41, 50, 51, 60, 61}},
        };

        private static List<List<Dictionary<int, List<int>>>> HoItemSetsPerMasteryDict
        {
            get
            {

                // Builds the cache only on first access. Every later read returns the same
                // instance.
                if (_hoItemSetsPerMasteryDict == null)
                {
                    _hoItemSetsPerMasteryDict = new List<List<Dictionary<int, List<int>>>>();

                    foreach (int[][] hoItemsPerMasteryArray in _hoItemSetsPerMasteryArrayPerMaxStars)
                    {
                        List<Dictionary<int, List<int>>> hoItemSetsPerMastery = null;

                        if (hoItemsPerMasteryArray != null)
                        {
                            hoItemSetsPerMastery = new List<Dictionary<int, List<int>>>();

                            foreach (int[] hoItemsPerMasteryStep in hoItemsPerMasteryArray)
                            {
                                Dictionary<int, List<int>> hoItemsPerMasteryStepDict = new Dictionary<int, List<int>>();
                                hoItemSetsPerMastery.Add(hoItemsPerMasteryStepDict);

                                foreach (int item in hoItemsPerMasteryStep)
                                {
                                    // Splits the code using PLAY_SCENE_ENERGY_COST (10) as the
                                    // divisor, so 21 becomes set 21/10 = 2 and item 21%10 = 1.
                                    // Changing that constant changes how every code splits.
                                    int itemSet = item / PLAY_SCENE_ENERGY_COST;
                                    int itemNumber = item % PLAY_SCENE_ENERGY_COST;

                                    // Codes in the same set share one list, so {10, 11, 20}
                                    // becomes {1:[0,1], 2:[0]}.
                                    if (!hoItemsPerMasteryStepDict.ContainsKey(itemSet))
                                    {
                                        hoItemsPerMasteryStepDict.Add(itemSet, new List<int>());
                                    }

                                    hoItemsPerMasteryStepDict[itemSet].Add(itemNumber);
                                }
                            }
                        }

                        // A null row is added as null so the list index still equals the array
                        // index.
                        _hoItemSetsPerMasteryDict.Add(hoItemSetsPerMastery);
                    }
                }

                return _hoItemSetsPerMasteryDict;
            }
        }

        public const int DEFAULT_MASTERY_LOCK = 4;
        public const int MAX_MASTERY_LOCK = 9;

        public const int PLAY_SCENE_ENERGY_COST = 10;
        public const int PLAY_SCENE_ENERGY_COST_AT_MAX_MASTERY = 5;

        /// <summary>
        /// mastery and maxPossibleMastery must not be negative, because a negative value is used
        /// directly as a list index and throws. The row for maxPossibleMastery is used if it
        /// exists; otherwise the nearest row above is tried, then the nearest row below.
        /// </summary>
        public static Dictionary<int, List<int>> GetHOItemSetsForMastery(int mastery, int maxPossibleMastery)
        {
            int masteryIndexToUse;

            // Walks upward past null rows: 7 moves to 8 and 2 moves to 3. An input of 9 or more
            // skips the loop because it is past the end.
            for (masteryIndexToUse = maxPossibleMastery; masteryIndexToUse < HoItemSetsPerMasteryDict.Count && HoItemSetsPerMasteryDict[masteryIndexToUse] == null; ++masteryIndexToUse)
            {
            }

            if (masteryIndexToUse < HoItemSetsPerMasteryDict.Count && HoItemSetsPerMasteryDict[masteryIndexToUse] != null)
            {
                // Clamps mastery to the last step of the row. Row 3 has four steps, so mastery 6
                // uses step 3, {10,20,30,40,50}, which gives {1:[0],2:[0],3:[0],4:[0],5:[0]}.
                return HoItemSetsPerMasteryDict[masteryIndexToUse][Math.Min(mastery, HoItemSetsPerMasteryDict[masteryIndexToUse].Count - 1)];
            }

            // Reached when the upward search ran off the end, for example maxPossibleMastery 20.
            // The walk then starts at the last index, 8, and moves down past null rows.
            for (masteryIndexToUse = Math.Min(maxPossibleMastery, HoItemSetsPerMasteryDict.Count - 1); masteryIndexToUse >= 0 && HoItemSetsPerMasteryDict[masteryIndexToUse] == null; --masteryIndexToUse)
            {
            }

            if (masteryIndexToUse >= 0 && HoItemSetsPerMasteryDict[masteryIndexToUse] != null)
            {
                return HoItemSetsPerMasteryDict[masteryIndexToUse][Math.Min(mastery, HoItemSetsPerMasteryDict[masteryIndexToUse].Count - 1)];
            }

            // Reached only if neither direction finds a non-null row.
            throw new Exception(string.Format("Could not find a suitable mastery item set configuration for mastery {0} and maxPossibleMastery {1}", mastery, maxPossibleMastery));
        }

        #endregion

        #region layers
        public const string GAME_LAYER = "Game";
        public const string IGNORE_RAYCAST_LAYER = "Ignore Raycast";
        public const string GAME_BACKGROUND_LAYER = "GameBackground";
        #endregion

        #region tags
        public const string TAG_HO_SCENE_ROOT = "HO_SCENE_ROOT";
        #endregion

        #region Container

        /// <summary>
        /// itemId ... inside items-atlas a container may be an item (any case will work)
        /// animations ... inside clue-atlas a container may have an animation (any case will work)
        /// covered-By ... title of clue-container that covers the current container (e.g. for entanglement)
        /// </summary>
        public const string REGEX_CLUE_LAYER = @"(clue_){0,1}(?<id>\w*)(?:(-animation:(?<animation>\w*))|(-covered[bB]y:(?<coveredBy>\w*))){0,2}";
        /// <summary>
        /// Matches a whole string of one digit followed by one lowercase letter, such as "3b".
        /// </summary>
        public const string REGEX_ITEMSET = @"^([0-9])([a-z])$";

        public const string BACKGROUND_IDENTIFIER = "background";
		public const string ITEM_PREFIX = "item_";
		public const string HIT_PREFIX = "hit_";

		public static string GetItemId(this HOContainer container)
		{
			// Every part of the pattern is optional, so a match always succeeds at position 0.
			// "clue_lamp-animation:fade" gives "lamp", "lamp" gives "lamp", and an id starting
			// with "-" gives an empty string.
			Match match = Regex.Match(container.Id, REGEX_CLUE_LAYER);
			return match.Groups["id"].Value;
		}

	    /// <summary>
	    /// Gets the clue that covers the current clue.
	    /// </summary>
	    /// <returns>The clue title that covers the current clue.</returns>
	    /// <param name="clueContainerId">HOContainer id.</param>
	    public static string GetClueCoveredByClueId(string clueContainerId)
		{
		    Match match = Regex.Match(clueContainerId, REGEX_CLUE_LAYER);
		    // "clue_lamp-coveredBy:table" gives "table", and the lowercase form "coveredby" is
		    // accepted too. Without that suffix the group fails and the method returns null.
		    return match.Groups["coveredBy"].Success ? match.Groups["coveredBy"].Value : null;
	    }

		public static ClueAnimationType GetClueAnimationType(string clueContainerId)
		{
			Match match = Regex.Match(clueContainerId, REGEX_CLUE_LAYER);
			if (match.Groups["animation"].Success)
			{
				string animation = match.Groups["animation"].Value;
				// Compares the captured text with each enum name without regard to case. An
				// unknown name, or an id with no animation suffix, falls through to Photo.
				foreach (ClueAnimationType clueAnimationType in Enum.GetValues(typeof(ClueAnimationType)))
				{
					if (clueAnimationType.ToString().EqualsIgnoreCase(animation))
					{
						return clueAnimationType;
					}
				}
			}
			return ClueAnimationType.Photo;
		}
        #endregion        
    }
}
