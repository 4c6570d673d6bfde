/*
 * Stops the per-frame elapsed-time updates of the puzzle model. It removes the UpdateElapsedTime
 * listener that StartPuzzleCommand adds to the tick service's FrameUpdateSignal.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Controller.Puzzles
{
    public class EndPuzzleGameCommand : Command
    {
        [Inject]
        public ITickService TickService { get; set; }

        [Inject]
        public PuzzleGameModel PuzzleGameModel { get; set; }

        public override void Execute()
        {
            TickService.FrameUpdateSignal.RemoveListener(PuzzleGameModel.UpdateElapsedTime);
        }
    }
}
