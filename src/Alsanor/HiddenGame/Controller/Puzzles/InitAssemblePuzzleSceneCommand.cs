/*
 * Assemble-puzzle variant of the base init command. It loads the puzzle as AssemblePuzzleData,
 * parses its JSON config into AssemblePuzzleConfig, and dispatches the config, sprites and
 * colliders to the assemble view signal.
 */
using Setting = Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;
using LitJson;

namespace Alsanor.HiddenGame.Controller.Puzzles
{
    public class InitAssemblePuzzleSceneCommand : InitBasePuzzleSceneCommand
    {
        [Inject]
        public SetupAssemblePuzzleViewSignal SetupAssemblePuzzleViewSignal { get; set; }

        /// <summary>
        /// The cast throws InvalidCastException if the current task is not an AssemblePuzzleTask.
        /// </summary>
        protected override Setting.Puzzle Puzzle => ((Setting.AssemblePuzzleTask)Player.CurrentTask).Item;

        protected override void SetupPuzzle(PuzzleData puzzleData)
        {
            var puzzleConfig = JsonMapper.ToObject<AssemblePuzzleConfig>(puzzleData.Config);
            // The as-cast yields the collider dictionary only because Execute below requests
            // AssemblePuzzleData from the loader.
            SetupAssemblePuzzleViewSignal.Dispatch(puzzleConfig, puzzleData.SpritesDictionary, (puzzleData as AssemblePuzzleData).CollidersDictionary);
        }

        /// <summary>
        /// Replaces the base Execute only to request AssemblePuzzleData; the inherited
        /// HandlePuzzleLoaded still does the matching Release.
        /// </summary>
        public override void Execute()
        {
            Retain();
            LoaderService.LoadPuzzle<AssemblePuzzleData>(Player.CurrentTask, HandlePuzzleLoaded);
        }
    }
}
