/*
 * Makes the injected PuzzleGameModel the GameState's current puzzle and reports the puzzle_start
 * funnel event. It then subscribes the model's elapsed-time update to per-frame ticks.
 */
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Service;
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Puzzles
{
    public class StartPuzzleCommand : Command
    {
        [Inject]
        public Player Player { get; set; }
        
        [Inject]
        public TrackFunnelSignal TrackFunnelSignal { get; set; }
        
        [Inject]
        public GameState GameState { get; set; }

        [Inject]
        public PuzzleGameModel PuzzleGameModel { get; set; }

        [Inject]
        public ITickService TickService { get; set; }
        
        public override void Execute()
        {
            GameState.PuzzleGameModel = PuzzleGameModel;

            TrackFunnelSignal.Dispatch(FunnelType.puzzle_start.ToString(), true);
	        // Paired with EndPuzzleGameCommand, which removes this listener; without it the model
	        // keeps receiving frame updates.
	        TickService.FrameUpdateSignal.AddListener(PuzzleGameModel.UpdateElapsedTime);
        }
    }
}
