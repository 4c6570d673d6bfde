/*
 * Holds game-wide tuning values, id formats and small lookups that test a string against a fixed
 * array or an anchored regex. No member keeps state between calls, so callers may use any of them
 * in any order.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Alsanor.HiddenGame.Constants
{
public static class GameConstants
{
    public const int MAX_PLAYER_ENERGY = 75;
	/// <summary>
	/// One point every 120 seconds works out to 30 points per hour.
	/// </summary>
	public const int RECHARGE_ENERGY_TIME_IN_SECONDS = 120;
	public const int RECHARGE_ENERGY_AMOUNT = 1;
	public const int DEFAULT_REGULAR_HINT_CHARGES = 10;
	public const int DEFAULT_SUPER_HINT_CHARGES = 3;
	/// <summary>
	/// Starts one point below MAX_PLAYER_ENERGY (74 against 75).
	/// </summary>
	public const int DEFAULT_PLAYER_ENERGY = 74;
	public const int DEFAULT_PLAYER_CASH = 15;
	public const int BLOCK_NOTIFICATIONS_REQUEST_TIME_IN_DAYS = 7;
	public const int MIN_TIMER_LENGTH_FOR_NOTIFACTIONS_REQUEST_IN_MINUTES = 60;
	public const int MAX_NOTIFICATIONS_REQUESTS = 3;
	public const int EPISODE_INDEX_NEEDED_FOR_FIRST_REQUEST = 1;
	public const int TASK_INDEX_NEEDED_FOR_FIRST_REQUEST = 3;

	public const string DEBUG_PASSWORD = "DEBUG_PASSWORD_PLACEHOLDER";
	
	public const int DEFAULT_TASK_POINTS = 1;
	public const int DEFAULT_BADGES_COST = 1;
	public const float DEFAULT_TIME_COST = 2f;
	public const int UNLOCK_EPISODE_COST = 300;

    public const char SEPARATOR = '.';

    public const int SCENES_PER_EPISODE = 5;
    /// <summary>
    /// For "oberon_part1.scene3" this captures episodeId "oberon_part1" and sceneId "scene3". The
    /// class [1-5] allows the five scene numbers given by SCENES_PER_EPISODE, so "x.scene6" has no
    /// match.
    /// </summary>
    public const string REGEX_EPISODE_SCENE_ID = @"(?<episodeId>[a-z0-9_]*)\.(?<sceneId>scene[1-5]{1})"; // e.g: alice_episode12.scene1
    /// <summary>
    /// Unanchored and built on *, so Regex.IsMatch with this pattern is true for any string, even
    /// one with an empty match. Use the _SINGLE form to test a whole string.
    /// </summary>
    public const string REGEX_EPISODE_ID = @"(?<episodeId>[a-z0-9_]*)";
	public const string REGEX_EPISODE_ID_SINGLE = @"^(?<episodeId>[a-z0-9_]*)$";
	public const string REGEX_EPISODE_ID_GROUP_NAME = "episodeId";
	public const string REGEX_SCENE_ID = @"(?<sceneId>scene[1-5]{1})";
	public const string REGEX_SCENE_ID_GROUP_NAME = "sceneId";
	public const string REGEX_SCENE_ID_SINGLE = @"^(?<sceneId>scene[1-5]{1})$";
	public const string REGEX_SCENE_ID_EXPLANATION = "e.g: scene1";
	/// <summary>
	/// 72 hours, which is three days.
	/// </summary>
	public static readonly TimeSpan UNLOCK_EPISODE_TIME = new TimeSpan(hours: 72, minutes: 0, seconds: 0);
	
	public static readonly string[] BUNDLED_EPISODES = { "oberon_part1" };

	private static readonly string[] MAIN_CHARACTERS = { "alice", "ben", "pete", "vincent" };

	public static bool IsMainCharacter(string speakerId)
	{
		// Exact, case-sensitive comparison: "Alice" gives false, and null gives false because no
		// entry equals it.
		return Array.Exists(MAIN_CHARACTERS, id => id == speakerId);
	}

	public static bool IsBundledEpisode(string potentialEpisodeId)
	{
		// Same exact match as IsMainCharacter, against BUNDLED_EPISODES.
		return Array.Exists(BUNDLED_EPISODES, id => id == potentialEpisodeId);
	}

	/// <summary>
	/// Determines whether the provided string is an episode id (alphanumeric characters an '_').
	/// </summary>
	/// <returns><c>true</c>, if episode identifier was ised, <c>false</c> otherwise.</returns>
	/// <param name="potentialEpisodeId">Potential episode identifier.</param>
	public static bool IsEpisodeId(string potentialEpisodeId)
	{
		// The pattern is anchored, so "alice_ep1" passes and "Alice-1" fails. It uses *, so an
		// empty string also returns true. A null argument makes Regex.IsMatch throw
		// ArgumentNullException.
		return Regex.IsMatch(potentialEpisodeId, REGEX_EPISODE_ID_SINGLE);
	}

	/// <summary>
	/// Determines whether the provided string is a scene id (e.g.: scene1).
	/// </summary>
	/// <returns><c>true</c>, if scene identifier was ised, <c>false</c> otherwise.</returns>
	/// <param name="potentialSceneId">Potential scene identifier.</param>
	public static bool IsSceneId(string potentialSceneId)
	{
		// Anchors limit a true result to "scene1" through "scene5". "Scene1", "scene0" and
		// "scene12" all give false.
		return Regex.IsMatch(potentialSceneId, REGEX_SCENE_ID_SINGLE);
	}

    #region inputs
    public const int MIN_LOCK_PINS = 4;
    public const int MAX_LOCK_PINS = 6;
    public static List<int> AVAILABLE_SEQUENCE_INPUTS
    {
        get
        {
            // Builds a fresh list on every read, so a caller can reorder or trim its copy without
            // affecting others. Zero comes after nine.
            return new List<int> {1 , 2, 3, 4, 5, 6, 7, 8, 9, 0};
        }
    }
    #endregion

	#region tutorial
	public const string TUTORIAL_HOITEM_ID_FIRST = "koala";
	public const string TUTORIAL_HOITEM_ID_SECOND = "redrose";
	#endregion

	#region dialogue
	public const int BACKGROUND_SORTING_LAYER = 1;
	public const int DIALOGUE_SORTING_LAYER = 2;
	#endregion
}
}
