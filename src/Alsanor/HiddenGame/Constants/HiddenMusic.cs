/*
 * Defines string constants for music names; each value is the lower-case spelling of its constant
 * name, so callers can pass the constant instead of typing the literal.
 */
using System;

namespace Alsanor.HiddenGame.Constants {
	/// <summary>
	/// Being const, these values are copied into every compiled caller, so changing one means those
	/// callers must be rebuilt.
	/// </summary>
	public static class HiddenMusic {
		public const String DARK_LOOP = "dark_loop";
		public const String DAY_CRIME_SCENE_LOOP = "day_crime_scene_loop";
		public const String DRAMATICAL_LOOP = "dramatical_loop";
		public const String INVESTIGATING = "investigating";
		public const String LEVEL_0_A_THEATRE = "level_0_a_theatre";
		public const String LEVEL_0_B_DROWNING = "level_0_b_drowning";
		public const String LEVEL_1_8_STREETS = "level_1_8_streets";
		public const String MAP_A = "map_a";
		public const String MAP_B = "map_b";
		public const String MELODIC_LOOP = "melodic_loop";
		public const String NIGHT_CRIME_SCENE_LOOP = "night_crime_scene_loop";
		public const String PUZZLE_ACTION = "puzzle_action";
		public const String PUZZLE_CALM = "puzzle_calm";
		public const String PUZZLE_STANDARD = "puzzle_standard";
		public const String SINISTER_LOOP = "sinister_loop";
	}
}//Alsanor.HiddenGame.Constants
