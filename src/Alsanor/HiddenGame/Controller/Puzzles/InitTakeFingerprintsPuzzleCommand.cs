/*
 * Take-fingerprints variant: it reads settings from the current TakeFingerprintsPuzzleTask and
 * dispatches a parsed TakeFingerprintsPuzzleConfig with the sprite dictionary.
 */
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;
using LitJson;

namespace Alsanor.HiddenGame.Controller.Puzzles
{
    public class InitTakeFingerprintsPuzzleCommand : InitBasePuzzleSceneCommand
    {
        protected override Puzzle Puzzle => ((TakeFingerprintsPuzzleTask)Player.CurrentTask).Item;

        protected override void SetupPuzzle(PuzzleData puzzleData)
        {
            var puzzleConfig = JsonMapper.ToObject<TakeFingerprintsPuzzleConfig>(puzzleData.Config);
            SetupPuzzleViewSignal.Dispatch(puzzleConfig, puzzleData.SpritesDictionary);
        }
    }
}
