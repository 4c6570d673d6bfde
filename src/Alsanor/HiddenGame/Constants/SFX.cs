/*
 * Lists string constants for sound-effect names; every value is its constant name in lower case,
 * and the numbered groups ROTATE_1 to ROTATE_3 and TAP_CRESC_1 to TAP_CRESC_4 form series that
 * differ only by suffix.
 */
namespace Alsanor.HiddenGame.Constants {
	public static class SFX {
		public const string BOOST = "boost";
		public const string CAMERA = "camera";
		public const string CASH = "cash";
		public const string CHAR_ENTER = "char_enter";
		public const string CHAR_LEAVE = "char_leave";
		public const string CLUE_REMOVE = "clue_remove";
		public const string CLUE_SHOW = "clue_show";
		public const string REG_HINT = "reg_hint";
		/// <summary>
		/// Only suffixes 1 to 3 exist here, so a name built from a number outside that range
		/// matches no constant.
		/// </summary>
		public const string ROTATE_1 = "rotate_1";
		public const string ROTATE_2 = "rotate_2";
		public const string ROTATE_3 = "rotate_3";
		public const string SCORE_UP = "score_up";
		public const string START_SCENE = "start_scene";
		public const string SUPER_HINT = "super_hint";
		public const string SWAP_CORR = "swap_corr";
		public const string SWAP_INCORR = "swap_incorr";
		public const string SWAP_SEL = "swap_sel";
		public const string TAP_BASIC = "tap_basic";
		public const string TAP_CLOSE = "tap_close";
		public const string TAP_INCORR = "tap_incorr";
		public const string TAP_OPEN = "tap_open";
		public const string CONTINUE = "continue";
		/// <summary>
		/// Four steps numbered 1 to 4; TAP_CRESC_4 is the highest one defined.
		/// </summary>
		public const string TAP_CRESC_1 = "tap_cresc_1";
		public const string TAP_CRESC_2 = "tap_cresc_2";
		public const string TAP_CRESC_3 = "tap_cresc_3";
		public const string TAP_CRESC_4 = "tap_cresc_4";
		public const string JOURNAL_IN = "journal_in";
		public const string JOURNAL_OUT = "journal_out";
	}
}//Alsanor.HiddenGame.Constants
