/*
 * Lock-pick variant of the shared init flow: it reads settings from the current LockPickPuzzleTask
 * and dispatches a parsed LockPickPuzzleConfig with the puzzle sprites.
 */
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;
using LitJson;

namespace Alsanor.HiddenGame.Controller.Puzzles
{
    public class InitLockPickPuzzleSceneCommand : InitBasePuzzleSceneCommand
    {
        protected override Puzzle Puzzle => ((LockPickPuzzleTask)Player.CurrentTask).Item;

        protected override void SetupPuzzle(PuzzleData puzzleData)
        {
            var puzzleConfig = JsonMapper.ToObject<LockPickPuzzleConfig>(puzzleData.Config);
            SetupPuzzleViewSignal.Dispatch(puzzleConfig, puzzleData.SpritesDictionary);
            
        }
    }
}
