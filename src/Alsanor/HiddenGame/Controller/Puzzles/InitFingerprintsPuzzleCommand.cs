/*
 * Fingerprints variant: it takes the puzzle settings from the current FingerprintsPuzzleTask and
 * parses the loaded JSON into FingerprintsPuzzleConfig for the shared setup view signal.
 */
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;
using LitJson;

namespace Alsanor.HiddenGame.Controller.Puzzles
{
    public class InitFingerprintsPuzzleCommand : InitBasePuzzleSceneCommand
    {
        protected override Puzzle Puzzle => ((FingerprintsPuzzleTask)Player.CurrentTask).Item;

        protected override void SetupPuzzle(PuzzleData puzzleData)
        {
            var puzzleConfig = JsonMapper.ToObject<FingerprintsPuzzleConfig>(puzzleData.Config);
            SetupPuzzleViewSignal.Dispatch(puzzleConfig, puzzleData.SpritesDictionary);
        }
    }
}
