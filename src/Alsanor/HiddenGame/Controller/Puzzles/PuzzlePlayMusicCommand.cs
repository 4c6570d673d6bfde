/*
 * Dispatches StartPuzzleMusicSignal once and finishes at once; it holds no state and does not
 * retain itself.
 */
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Puzzles
{
    public class PuzzlePlayMusicCommand : Command
    {
        [Inject] public StartPuzzleMusicSignal StartPuzzleMusicSignal { get; set; }

        public override void Execute()
        {
            StartPuzzleMusicSignal.Dispatch();
        }
    }
}
