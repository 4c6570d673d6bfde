/*
 * Swipe variant of the shared init flow: settings come from the current SwipePuzzleTask, and the
 * JSON config is parsed into SwipePuzzleConfig for the view signal.
 */
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;
using LitJson;

namespace Alsanor.HiddenGame.Controller.Puzzles
{
    public class InitSwipePuzzleSceneCommand : InitBasePuzzleSceneCommand
    {
        protected override Puzzle Puzzle => ((SwipePuzzleTask)Player.CurrentTask).Item;

        protected override void SetupPuzzle(PuzzleData puzzleData)
        {
            var puzzleConfig = JsonMapper.ToObject<SwipePuzzleConfig>(puzzleData.Config);
            SetupPuzzleViewSignal.Dispatch(puzzleConfig, puzzleData.SpritesDictionary);
        }
    }
}
