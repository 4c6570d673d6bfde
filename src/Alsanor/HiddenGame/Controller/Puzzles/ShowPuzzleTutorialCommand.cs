/*
 * Decides whether to show the puzzle tutorial for the current task type, records that type as
 * seen, and dispatches ShowPuzzleTutorialSignal with the decision. The command stays retained
 * until PuzzleTutorialCompletedSignal fires.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Controller.Puzzles
{
    public class ShowPuzzleTutorialCommand : Command
    {
        [Inject] public ShowPuzzleTutorialSignal ShowPuzzleTutorialSignal { get; set; }

        [Inject] public PuzzleTutorialCompletedSignal PuzzleTutorialCompletedSignal { get; set; }

        [Inject] public Player Player { get; set; }

        [Inject] public TrackFunnelSignal TrackFunnelSignal { get; set; }
        
        [Inject] public GameSettings GameSettings { get; set; }

        public override void Execute()
        {
            Retain();

            // show tutorial if player didn't see it yet and it's enabled
            var showTutorial = !Player.ShownPuzzleTutorials.Contains(Player.CurrentTask.GetType().ToString())
                && GameSettings.IsTutorialEnabled;
            
            // The type name is stored even when tutorials are disabled, so enabling them later
            // skips types already played.
            Player.ShownPuzzleTutorials.AddIfNotAlreadyPresent(Player.CurrentTask.GetType().ToString(),false);

            // Subscribed before the dispatch; the command waits for the completion signal even
            // when false is dispatched.
            PuzzleTutorialCompletedSignal.AddListener(PuzzleTutorialCompleted);

            ShowPuzzleTutorialSignal.Dispatch(showTutorial);

            if (showTutorial)
            {
                TrackFunnelSignal.Dispatch(FunnelType.puzzle_tutorial_start.ToString(), true);
            }
        }

        void PuzzleTutorialCompleted()
        {
            PuzzleTutorialCompletedSignal.RemoveListener(PuzzleTutorialCompleted);
            Release();
        }
    }
}
