/*
 * Holds string constants for jingle names, each value matching its constant name in lower case.
 */
namespace Alsanor.HiddenGame.Constants {
	/// <summary>
	/// Constants and values share the JINGLE_ prefix; for example, JINGLE_ITEM_FOUND holds
	/// "jingle_item_found".
	/// </summary>
	public static class Jingle {
		public const string JINGLE_COMPLETE_TASK = "jingle_complete_task";
		public const string JINGLE_GENERIC_PUZZLE_VICTORY = "jingle_generic_puzzle_victory";
		public const string JINGLE_INVESTIGATE = "jingle_investigate";
		public const string JINGLE_ITEM_FOUND = "jingle_item_found";
		/// <summary>
		/// The score-screen pair differs only in its final word, highscore versus regular.
		/// </summary>
		public const string JINGLE_SCORE_SCREEN_HIGHSCORE = "jingle_score_screen_highscore";
		public const string JINGLE_SCORE_SCREEN_REGULAR = "jingle_score_screen_regular";
		public const string JINGLE_START_TASK = "jingle_start_task";
		public const string JINGLE_SUCCESSFULLY_PURCHASE_PREMIUM_CURRENCY = "jingle_successfully_purchase_premium_currency";
		public const string JINGLE_TASK_SUCCESSFULLY_FINISHED_POPUP = "jingle_task_successfully_finished_popup";
	}
}//Alsanor.HiddenGame.Constants
