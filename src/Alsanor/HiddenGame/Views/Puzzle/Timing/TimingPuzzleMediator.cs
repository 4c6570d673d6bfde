/*
 * Connects the timing puzzle view to the common puzzle flow: starting the game activates the first
 * target and the crosshairs, pausing is passed on to the view, and the view's completion signal
 * ends the game.
 */
using Alsanor.HiddenGame.Model;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Views.Common;
using Alsanor.HiddenGame.Views.Puzzle;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Views.Puzzle.Timing
{
    public class TimingPuzzleMediator : BasePuzzleMediator<TimingPuzzleView, TimingPuzzleConfig>
    {
        public override void OnRegister()
        {
            base.OnRegister();
            View.TimingPuzzleCompletedSignal.AddListener(HandleViewTimingPuzzleCompletedSignal);
        }

        protected override void StartGame()
        {
            base.StartGame();
            // The target is activated before the crosshairs are turned on.
            View.ActivateNextTarget();
            View.ToggleCrosshairs(true);
            View.ToggleEffect = true;
        }

        protected override void HandlePuzzlePaused(bool pause, bool showTutorial)
        {
            base.HandlePuzzlePaused(pause, showTutorial);
            View.Pause(pause, showTutorial);
        }

        private void HandleViewTimingPuzzleCompletedSignal()
        {
            // The listener removes itself, so EndGame runs only once even if the view signals
            // completion more than once.
            View.TimingPuzzleCompletedSignal.RemoveListener(HandleViewTimingPuzzleCompletedSignal);
            EndGame();
        }
    }
}
