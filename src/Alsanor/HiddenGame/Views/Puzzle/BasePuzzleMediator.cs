/*
 * Shared base for puzzle mediators. On register it subscribes to the common puzzle signals: setup
 * and start are handled only once, and the tutorial signal is handled only once and shows the
 * puzzle. Pause state lives in PuzzleGameModel.Paused, and pause requests reach it through
 * PuzzlePausedSignal. After the game starts, the back button toggles pause. Any change in the
 * app's pause status asks for a pause. A subclass calls EndGame. It pauses, starts the
 * finished-puzzle display, and dispatches PuzzleCompletedSignal. When the view calls back, the
 * puzzle is hidden and EndPuzzleSignal is sent.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Views.Common;
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Constants;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public abstract class BasePuzzleMediator<TPuzzleView, TPuzzleConfig> : Mediator
                    where TPuzzleView : BasePuzzleView<TPuzzleConfig>
                    where TPuzzleConfig : PuzzleConfig
    {
        [Inject]
        public TPuzzleView View { get; set; }

        [Inject]
        public SetupPuzzleViewSignal SetupPuzzleViewSignal { get; set; }

        [Inject]
        public StartPuzzleSignal StartPuzzleSignal { get; set; }

        [Inject]
        public PuzzlePausedSignal PuzzlePausedSignal { get; set; }

        [Inject]
        public PuzzleCompletedSignal PuzzleCompletedSignal { get; set; }

        [Inject]
        public ShowPuzzleTutorialSignal ShowPuzzleTutorialSignal { get; set; }

        [Inject]
        public EndPuzzleSignal EndPuzzleSignal { get; set; }

        [Inject]
        public PuzzleGameModel PuzzleGameModel { get; set; }

        [Inject]
        public Model.Player.Progress.Player Player { get; set; }
        
        [Inject]
        public QuitPuzzleSignal QuitPuzzleSignal { get; set; }
        
        [Inject]
        public PlaySFXSignal PlaySFXSignal { get; set; }

        [Inject]
        public Model.Player.GameState GameState { get; set; }

        public override void OnRegister()
        {
            SetupPuzzleViewSignal.AddListener(SetupPuzzleView);
            StartPuzzleSignal.AddListener(StartGame);
            ShowPuzzleTutorialSignal.AddListener(ShowStartPuzzleTutorial);
            PuzzlePausedSignal.AddListener(HandlePuzzlePaused);
            QuitPuzzleSignal.AddListener(Quit);

            // The new pause state is ignored; any change in the app's pause status asks the puzzle
            // to pause.
            View.AppPauseStatusChangedSignal.AddListener((bool appPause) => PuzzlePaused(true));

            // Pushed here and popped in OnRemove, so the two calls pair up.
            BackButtonView.PushBackButtonHandler(HandleBackButtonPressed);
        }


        public override void OnRemove()
        {
            SetupPuzzleViewSignal.RemoveListener(SetupPuzzleView);
            StartPuzzleSignal.RemoveListener(StartGame);
            ShowPuzzleTutorialSignal.RemoveListener(ShowStartPuzzleTutorial);
            PuzzlePausedSignal.RemoveListener(HandlePuzzlePaused);
            QuitPuzzleSignal.RemoveListener(Quit);

            BackButtonView.PopBackButtonHandler(HandleBackButtonPressed);
        }

        protected virtual void SetupPuzzleView(PuzzleConfig config, Dictionary<string, Sprite> sprites)
        {
            SetupPuzzleViewSignal.RemoveListener(SetupPuzzleView);
            // The config must be of this mediator's config type for the cast to work. The scale
            // factor depends on whether the current episode is a bundled one.
            View.SetupPuzzleView((TPuzzleConfig)config, sprites, AssetFormats.GetAssetScaleFactor(GameConstants.IsBundledEpisode(Player.CurrentEpisodeId)));
        }

        private void ShowStartPuzzleTutorial(bool fullWait)
        {
            // Handled once; fullWait is not used, and the puzzle is only made visible.
            ShowPuzzleTutorialSignal.RemoveListener(ShowStartPuzzleTutorial);
            View.ShowPuzzle(true);
        }

        protected virtual void StartGame()
        {
            StartPuzzleSignal.RemoveListener(StartGame);

            // The game is unpaused before the view starts, and only then is the back button
            // allowed to toggle pause.
            PuzzleGameModel.Paused = false;

            View.StartPuzzle();
			_hasStarted = true;
        }

        private void PuzzlePaused(bool pause)
        {
            // Nothing is dispatched when the model is already in the requested state. Otherwise
            // the signal carries showTutorial as false, and HandlePuzzlePaused, listening to the
            // same signal, writes the model.
            if (PuzzleGameModel.Paused == pause)
            {
                return;
            }

            PuzzlePausedSignal.Dispatch(pause, false);
        }

        protected virtual void HandlePuzzlePaused(bool pause, bool showTutorial)
        {
            // Subclasses can override this to do more when pausing, alongside setting the model.
            PuzzleGameModel.Paused = pause;
        }

        private bool _hasStarted;

        private void Quit()
        {
            // Quitting only clears the puzzle model on the game state.
            GameState.PuzzleGameModel = null;
        }

        protected void EndGame()
        {
            // Marks the game paused, so later app-pause requests are dropped by PuzzlePaused.
            PuzzleGameModel.Paused = true;
            View.ShowFinishedPuzzle(HandleShowFinishedPuzzleDone);
            // Completion is reported at once, while EndPuzzleSignal waits for the finished-puzzle
            // display to call back.
            PuzzleCompletedSignal.Dispatch();
        }

        private void HandleShowFinishedPuzzleDone()
        {
            View.ShowPuzzle(false);
            EndPuzzleSignal.Dispatch();
        }

        private void HandleBackButtonPressed()
        {
            // Only while the view is active and the game has started. For example, an unpaused
            // game dispatches a pause of true.
            if (View.gameObject.activeInHierarchy && _hasStarted)
            {
                PuzzlePaused(!PuzzleGameModel.Paused);
            }
        }
    }
}
