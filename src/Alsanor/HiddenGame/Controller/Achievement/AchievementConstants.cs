using System.Collections.Generic;

namespace Alsanor.HiddenGame.Controller.Achievement
{
	/// <summary>
	/// Keys of the achievements and leaderboards. The game works with these keys;
	/// PlatformDependentAchievementIdForKey turns a key into the id the store's game service uses.
	/// </summary>
	public static class AchievementConstants
	{
		public const string finish_episode_1 = "finish_episode_1";
		public const string finish_episode_3 = "finish_episode_3";
		public const string finish_episode_13 = "finish_episode_13";

		public const string leaderboard_scenes_played = "leaderboard_scenes_played";

		/// <summary>
		/// Incremental achievements counting played HO scenes, one step per scene.
		/// </summary>
		public static readonly string[] play_scenes_all = { "play_scenes_10", "play_scenes_50", "play_scenes_100" };

		/// <summary>
		/// Incremental achievements counting scenes whose mastery went up.
		/// </summary>
		public static readonly string[] master_scene_all = { "master_scenes_5", "master_scenes_25" };

		/// <summary>
		/// Incremental achievements counting found hidden objects, one step per object.
		/// </summary>
		public static readonly IEnumerable<string> find_ho_all = new[] { "find_ho_100", "find_ho_1000" };

		/// <summary>
		/// Incremental achievements counting finished puzzles.
		/// </summary>
		public static readonly IEnumerable<string> finish_puzzle_all = new[] { "finish_puzzles_5", "finish_puzzles_25" };

		/// <summary>
		/// The id of an achievement or leaderboard on the current platform. Android is the game's
		/// platform, and its Play Games ids are the keys themselves.
		/// </summary>
		public static string PlatformDependentAchievementIdForKey(string key)
		{
			return key;
		}
	}
}
