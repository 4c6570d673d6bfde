/*
 * Holds what the end-of-round screen needs; which game was played is read from which model is set,
 * and TaskIsCompleted is false whenever no task is attached.
 */
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;

namespace Alsanor.HiddenGame.Views.EndScene
{
    public class EndRoundData
    {
        /// <summary>
        /// Filled with the puzzle's energy reward, or 0 when no puzzle was played.
        /// </summary>
        public int PuzzleAdditionalEnergy;
        public HOGameModel HOGameModel;
        public PuzzleGameModel PuzzleGameModel;
        public ITask Task;

        public bool IsPuzzle
        {
            get { return PuzzleGameModel != null; }
        }

        public bool IsHOScene
        {
            get { return HOGameModel != null; }
        }

        public bool HaveTask
        {
            get { return Task != null; }
        }

        public bool TaskIsCompleted
        {
            get { return Task != null ? Task.Progress.Completed : false; }
        }
    }
}
