/*
 * Connects the puzzle HUD view to the game's signals. It listens for puzzle setup, start, pause,
 * tutorial and completion signals and turns them into HUD, pause-menu and tutorial-panel
 * visibility changes, plus sound effects. Clicks from the view come back out as pause, tutorial
 * and quit dispatches. While a puzzle runs, from the start signal until completion or quit, a
 * per-frame tick listener pushes the model's current energy reward into the view.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Service;
using UnityEngine;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class PuzzleHudMediator : Mediator
    {
        [Inject]
        public SetupPuzzleViewSignal SetupPuzzleViewSignal { get; set; }
        [Inject]
        public PuzzlePausedSignal PuzzlePausedSignal { get; set; }
        [Inject]
        public ShowPuzzleTutorialSignal ShowPuzzleTutorialSignal { get; set; }
        [Inject]
        public PuzzleTutorialCompletedSignal PuzzleTutorialCompletedSignal { get; set; }
        [Inject]
        public PuzzleCompletedSignal PuzzleCompletedSignal { get; set; }
        [Inject]
        public StartPuzzleSignal StartPuzzleSignal { get; set; }
        [Inject]
        public QuitPuzzleSignal QuitPuzzleSignal { get; set; }
        [Inject]
        public PuzzleGameModel PuzzleGameModel { get; set; }
        [Inject]
        public PlaySFXSignal PlaySFXSignal { get; set; }
        [Inject]
        public PuzzleHudView View { get; set; }
        [Inject]
        public ITickService TickService { get; set; }

        public override void OnRegister()
        {
            ShowPuzzleTutorialSignal.AddListener(ShowStartPuzzleTutorial);
            SetupPuzzleViewSignal.AddListener(SetupEnergyRewardsView);
            PuzzlePausedSignal.AddListener(HandlePuzzlePaused);
            StartPuzzleSignal.AddListener(HandlePuzzleStarted);
            PuzzleCompletedSignal.AddListener(HandlePuzzleCompleted);
            View.PausePuzzleTriggeredSignal.AddListener(HandlePauseButton);
            View.QuitButtonClickedSignal.AddListener(Quit);
            // The tutorial button always opens the tutorial as a pause. Closing goes through the
            // panel tap handler, which calls HandleTutorialButton(false).
            View.TutorialButtonClickedSignal.AddListener(() => HandleTutorialButton(true));
        }

        public override void OnRemove()
        {
            ShowPuzzleTutorialSignal.RemoveListener(ShowStartPuzzleTutorial);
            SetupPuzzleViewSignal.RemoveListener(SetupEnergyRewardsView);
            PuzzlePausedSignal.RemoveListener(HandlePuzzlePaused);
            StartPuzzleSignal.RemoveListener(HandlePuzzleStarted);
            PuzzleCompletedSignal.RemoveListener(HandlePuzzleCompleted);
			// The frame listener is added only in HandlePuzzleStarted, so it is also dropped here
			// in case the mediator is removed while a puzzle is still running.
			TickService.FrameUpdateSignal.RemoveListener(UpdateEnergyRewardsView);
        }

        private void SetupEnergyRewardsView(PuzzleConfig config, Dictionary<string, Sprite> sprites)
        {
            // This handler runs once: it unsubscribes before setting up, so later setup dispatches
            // do not reset the reward display. The values come from the model, not from the config
            // or sprites passed in.
            SetupPuzzleViewSignal.RemoveListener(SetupEnergyRewardsView);
            View.SetupEnergyRewardsView(PuzzleGameModel.StartEnergyReward, PuzzleGameModel.TimePerEnergy);
        }

		private void UpdateEnergyRewardsView(float deltaTime)
        {
			// This runs every frame while subscribed. While the model reports paused, the
			// displayed reward stays frozen at its last value.
			if (!PuzzleGameModel.Paused && View != null)
            {
                View.UpdateEnergyRewardsView(PuzzleGameModel.CurrentEnergyReward);
            }
        }

        private void HandlePauseButton(bool pause)
        {
            // The false flag marks a plain pause, so HandlePuzzlePaused shows the pause menu
            // rather than the tutorial panel.
            PuzzlePausedSignal.Dispatch(pause, false);
        }

        private void HandleTutorialButton(bool status)
        {
            PuzzlePausedSignal.Dispatch(status, true);
            // Only the opening call subscribes to the panel tap. The tap handler unsubscribes
            // itself before closing, so each opening is paired with exactly one close.
            if (status)
            {
                View.PuzzleTutorialPanel.ScreenTappedSignal.AddListener(HandleViewPuzzleTutorialPanelScreenTappedSignal);
            }
        }

        private void HandleViewPuzzleTutorialPanelScreenTappedSignal()
        {
            View.PuzzleTutorialPanel.ScreenTappedSignal.RemoveListener(HandleViewPuzzleTutorialPanelScreenTappedSignal);
            HandleTutorialButton(false);
        }

        /// <summary>
        /// Visibility works as a table: (true, false) shows the pause menu and hides the HUD;
        /// (true, true) shows the tutorial panel and hides the HUD; (false, either) hides both and
        /// shows the HUD. Tutorial dispatches play "continue" and all others play "tap_close".
        /// </summary>
        private void HandlePuzzlePaused(bool pause, bool showTutorial)
        {
            if (showTutorial)
            {
                PlaySFXSignal.Dispatch("continue");
            }
            else
            {
                PlaySFXSignal.Dispatch("tap_close");
            }
            View.ToggleTutorialPanel(pause && showTutorial);
            View.TogglePauseMenu(pause && !showTutorial);
            View.ToggleHud(!pause);
        }

        private void HandlePuzzleStarted()
        {
			TickService.FrameUpdateSignal.AddListener(UpdateEnergyRewardsView);
        }

        private void HandlePuzzleCompleted()
        {
			TickService.FrameUpdateSignal.RemoveListener(UpdateEnergyRewardsView);
            View.ToggleHud(false);
        }

        private void ShowStartPuzzleTutorial(bool fullWait)
        {
            // Removing itself means only the first tutorial request is shown. When fullWait is
            // true, taps are blocked until the panel animation has played through.
            ShowPuzzleTutorialSignal.RemoveListener(ShowStartPuzzleTutorial);
            PlaySFXSignal.Dispatch("continue");
            View.ToggleTutorialPanel(true, fullWait);
            View.ToggleHud(false);
            View.PuzzleTutorialPanel.ScreenTappedSignal.AddListener(StartPuzzleTutorialCompleted);
        }

        /// <summary>
        /// Closing the start tutorial restores the HUD and announces completion. It unsubscribes so
        /// that later taps on the shared panel do not fire it again.
        /// </summary>
        private void StartPuzzleTutorialCompleted()
        {
            PlaySFXSignal.Dispatch("continue");
            View.ToggleTutorialPanel(false);
            View.ToggleHud(true);
            View.PuzzleTutorialPanel.ScreenTappedSignal.RemoveListener(StartPuzzleTutorialCompleted);
            PuzzleTutorialCompletedSignal.Dispatch();
        }

        private void Quit()
        {
			// Energy updates stop before the quit is dispatched.
			TickService.FrameUpdateSignal.RemoveListener(UpdateEnergyRewardsView);
            PlaySFXSignal.Dispatch("tap_close");
            QuitPuzzleSignal.Dispatch();
        }
    }
}
