namespace Alsanor.HiddenGame.Constants
{
    public class PuzzleConstants
    {
        public const int DEFAULT_PUZZLE_ENERGY_REWARD = 20;
        public const int DEFAULT_PUZZLE_TIME = 20;
        /// <summary>
        /// Measured in pixels, in addition to the ball diameter.
        /// </summary>
        public const int DEFAULT_ASSEMBLE_PUZZLE_DISTANCE_BUFFER = 20; // number of pixels additionally to the ball diameter when solving puzzle
        public const int DEFAULT_ROTATION_PUZZLE_SECTIONS = 8;
        public const int DEFAULT_ROTATION_PUZZLE_RINGS = 4;
        /// <summary>
        /// Fraction from 0 to 1; 0.98 means 98% of the swipe must be done.
        /// </summary>
        public const float DEFAULT_SWIPE_PUZZLE_PROGRESS_NEEDED = 0.98f;
    }
}
