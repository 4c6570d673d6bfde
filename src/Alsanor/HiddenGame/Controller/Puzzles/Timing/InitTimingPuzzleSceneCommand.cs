/*
 * Timing variant of the shared init flow: it reads settings from the current TimingPuzzleTask and
 * dispatches a parsed TimingPuzzleConfig with the puzzle sprites.
 */
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;
using LitJson;

namespace Alsanor.HiddenGame.Controller.Puzzles.Timing
{
    public class InitTimingPuzzleSceneCommand : InitBasePuzzleSceneCommand
    {
        protected override Puzzle Puzzle => ((TimingPuzzleTask)Player.CurrentTask).Item;

        protected override void SetupPuzzle(PuzzleData puzzleData)
        {
            var puzzleConfig = JsonMapper.ToObject<TimingPuzzleConfig>(puzzleData.Config);
            SetupPuzzleViewSignal.Dispatch(puzzleConfig, puzzleData.SpritesDictionary);
        }
    }
}
