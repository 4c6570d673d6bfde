/*
 * Ends the swipe puzzle once the view's reported progress strictly exceeds the default swipe
 * threshold; progress exactly equal to it does not end the puzzle.
 */
namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class SwipePuzzleMediator : BasePuzzleMediator<SwipePuzzleView, Model.Puzzle.SwipePuzzleConfig>
    {
        public override void OnRegister()
        {
            base.OnRegister();
            View.ProgressSignal.AddListener(HandleProgress);
        }

        private void HandleProgress(float progress)
        {
            if (progress > Constants.PuzzleConstants.DEFAULT_SWIPE_PUZZLE_PROGRESS_NEEDED)
            {
                AlsanorDebug.Log("Puzzle solved!");
                EndGame();
            }
        }
    }
}
