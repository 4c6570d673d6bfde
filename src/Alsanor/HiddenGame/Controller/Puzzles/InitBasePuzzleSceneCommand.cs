/*
 * Shared setup for puzzle scenes. Execute retains the command and asks the loader for the current
 * task's puzzle data. If data arrives, the callback fills the reward values in PuzzleGameModel and
 * lets the subclass parse and present the puzzle. If none arrives, it makes EndPuzzleSignal fire
 * as soon as StartPuzzleSignal does. The command is released in the callback in both cases;
 * subclasses supply Puzzle and SetupPuzzle.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Setup;
using UnityEngine;
using Setting = Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.Puzzles
{
    public abstract class InitBasePuzzleSceneCommand : Command
    {
        [Inject]
        public Player Player { get; set; }

        [Inject]
        public ILoaderService LoaderService { get; set; }

        [Inject]
        public SetupPuzzleViewSignal SetupPuzzleViewSignal { get; set; }

        [Inject]
        public StartPuzzleSignal StartPuzzleSignal { get; set; }

        [Inject]
        public EndPuzzleSignal EndPuzzleSignal { get; set; }

        [Inject]
        public PuzzleGameModel PuzzleGameModel { get; set; }

        protected abstract Setting.Puzzle Puzzle { get; }

        public override void Execute()
        {
            // Held until HandlePuzzleLoaded runs, which may happen after Execute returns.
            Retain();
            
            LoaderService.LoadPuzzle<PuzzleData>(Player.CurrentTask, HandlePuzzleLoaded);
        }

        protected abstract void SetupPuzzle(PuzzleData puzzleData);

        /// <summary>
        /// Release at the end runs on both branches, so the command never stays retained after the
        /// load callback.
        /// </summary>
        protected void HandlePuzzleLoaded(PuzzleData puzzleData)
        {
            if (puzzleData)
            {
                InitPuzzleRewards();
                
                // Present Puzzle if asset is there
                SetupPuzzle(puzzleData);
            }
            else
            {
                // No puzzle data, so end the puzzle as soon as it starts
                StartPuzzleSignal.AddListener(HandleStartPuzzleSignal);
            }

            Release();
        }
        
        /// <summary>
        /// Unsubscribes itself first, so a later StartPuzzleSignal does not end another puzzle.
        /// </summary>
        private void HandleStartPuzzleSignal()
        {
            StartPuzzleSignal.RemoveListener(HandleStartPuzzleSignal);
            
            EndPuzzleSignal.Dispatch();
        }

        private void InitPuzzleRewards()
        {
            PuzzleGameModel.StartEnergyReward = Puzzle.BonusEnergyReward;
            // Seconds of time limit per bonus energy point. Example: a 120 s limit with 4 energy
            // gives 30 s each. The division is floating point, so a zero reward gives infinity or
            // NaN rather than an exception.
            PuzzleGameModel.TimePerEnergy = (float) Puzzle.TimeLimitInSeconds / Puzzle.BonusEnergyReward;
        }
    }
}
