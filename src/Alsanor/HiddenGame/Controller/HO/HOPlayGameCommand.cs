/*
 * Runs a round from start to finish. Execute plays the start sound, charges energy, subscribes to
 * the end and quit signals, dispatches HOStartGameSignal and tracks the start. The command stays
 * retained until one of the two signals arrives: a normal end tracks a win and releases, while a
 * quit tracks a cancel, clears the round from GameState, fails the command and returns to the main
 * menu.
 */
using strange.extensions.command.impl;
using System;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service;
using Alsanor.Tracking;

namespace Alsanor.HiddenGame.Controller.HO
{
    public class HOPlayGameCommand : Command
    {
        [Inject]
        public HOStartGameSignal HOStartGameSignal { get; set; }

        [Inject]
        public HOEndGameSignal HOEndGameSignal { get; set; }

        [Inject]
        public ModifyPlayerEnergySignal ModifyPlayerEnergySignal { get; set; }

        [Inject]
        public Alsanor.HiddenGame.Model.Player.Progress.Player Player { get; set; }

        [Inject]
        public HOQuitSignal HOQuitSignal { get; set; }

        [Inject]
        public LoadMainMenuSceneSignal LoadMainMenuSceneSignal { get; set; }

        [Inject]
        public PlaySFXSignal PlaySFXSignal { get; set; }

        [Inject]
        public PlayJingleSignal PlayJingleSignal { get; set; }

        [Inject]
        public ITrackingService TrackingService { get; set; }

        [Inject]
        public GameState GameState { get; set; }

        [Inject]
        public ShowLoadingMenuSignal ShowLoadingMenuSignal { get; set; }

        public Scene Scene
        {
            get { return Player.CurrentScene; }
        }

        public override void Execute()
        {
            Retain();

            PlaySFXSignal.Dispatch("start_scene");
            // Energy is charged for every round except one started by a task that starts
            // immediately.
            if (Player.CurrentTask == null || !Player.CurrentTask.StartImmediately)
            {
                ModifyPlayerEnergySignal.Dispatch(-Scene.EnergyCost);
            }

            this.HOQuitSignal.AddListener(HOGameQuit);
            this.HOEndGameSignal.AddListener(HOGameEnded);
            this.HOStartGameSignal.Dispatch();
            TrackingService.TrackSceneStart(GameState.HOGameModel);
        }

        private void HOGameEnded()
        {
            TrackingService.TrackSceneEnd(GameState.HOGameModel, RoundTracker.RoundOutcome.RoundWon);
            RemoveListener();
            Release();
        }

        private void HOGameQuit()
        {
            // Tracked first, because GameState.HOGameModel is set to null just below.
            TrackingService.TrackSceneEnd(GameState.HOGameModel, RoundTracker.RoundOutcome.RoundQuitOrCanceled);
            Player.QuitGameplayInCurrentSession = true;
            GameState.HOGameModel = null;
            RemoveListener();
            // Ends the retained command as failed rather than released.
            Fail();
            this.LoadMainMenuSceneSignal.Dispatch();
        }

        /// <summary>
        /// Both listeners go on either outcome, so the other signal no longer reaches this finished
        /// command.
        /// </summary>
        private void RemoveListener()
        {
            this.HOEndGameSignal.RemoveListener(HOGameEnded);
            this.HOQuitSignal.RemoveListener(HOGameQuit);
        }
    }
}
