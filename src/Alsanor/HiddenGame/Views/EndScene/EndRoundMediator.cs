/*
 * Connects the end-of-round view to game state and sound. OnRegister subscribes to the view's
 * signals, then SetupEndRound hands the view an EndRoundData built from GameState and the player's
 * current task, and StartEndRound plays a jingle and draws the view. Taps skip the view's
 * animations; the continue button plays a sound, records funnel steps and closes the view; replay
 * dispatches ReplayHOSceneSignal. OnRemove drops every listener added here, including the replay
 * one added during setup.
 */
using System.Linq;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using strange.extensions.mediation.impl;

namespace Alsanor.HiddenGame.Views.EndScene
{
    public class EndRoundMediator : Mediator
    {
        #region Dependencies

        [Inject]
        public Player Player { get; set; }

        [Inject]
        public EndRoundView View { get; set; }

        #region Signals

        [Inject]
        public ReplayHOSceneSignal ReplayHOSceneSignal { get; set; }

        [Inject]
        public CloseCurrentMainViewSignal CloseCurrentMainViewSignal { get; set; }

        [Inject]
        public GameState GameState { get; set; }

        [Inject]
        public PlayJingleSignal PlayJingleSignal { get; set; }

        [Inject]
        public PlaySFXSignal PlaySFXSignal { get; set; }

        [Inject]
        public PlaySFXLoopSignal PlaySFXLoopSignal { get; set; }

        [Inject]
        public TrackFunnelSignal TrackFunnelSignal { get; set; }

        #endregion

        #endregion

        #region method Injection

        public override void OnRegister()
        {
            View.ScreenTappedSignal.AddListener(OnTappedDetected);
            View.ContinueButtonPressedSignal.AddListener(CloseCurrentView);

            View.PlaySFXScoreLoopSignal.AddListener(PlayScoreSound);

            SetupEndRound();
            StartEndRound();
        }

        public override void OnRemove()
        {
            View.ScreenTappedSignal.RemoveListener(OnTappedDetected);
            View.ContinueButtonPressedSignal.RemoveListener(CloseCurrentView);

            View.ReplayButtonPressedSignal.RemoveListener(RestartGame);

            View.PlaySFXScoreLoopSignal.RemoveListener(PlayScoreSound);
        }

        #endregion

        #region Intern

        void SetupEndRound()
        {
            var endRoundData = new EndRoundData();
            endRoundData.HOGameModel = GameState.HOGameModel;
            endRoundData.PuzzleGameModel = GameState.PuzzleGameModel;
            endRoundData.Task = Player.CurrentTask;
            // The puzzle's energy reward is cast to int; without a puzzle model it is 0.
            endRoundData.PuzzleAdditionalEnergy = GameState.PuzzleGameModel != null
                ? (int)GameState.PuzzleGameModel.CurrentEnergyReward
                : 0;
            View.SetupEndRound(endRoundData);

            // Subscribed after the view gets its data and before DrawView runs; OnRemove removes
            // it.
            View.ReplayButtonPressedSignal.AddListener(RestartGame);
        }

        void StartEndRound()
        {
            PlayJingle();
            View.DrawView();
        }

        void PlayJingle()
        {
            // A completed task wins over any score jingle; with no completed task and no
            // hidden-object model, as after a puzzle alone, no jingle plays.
            if (Player.CurrentTask != null && Player.CurrentTask.Progress.Completed)
            {
                PlayJingleSignal.Dispatch("jingle_task_successfully_finished_popup");
            }
            else if (GameState.HOGameModel != null)
            {
                if (GameState.HOGameModel.IsHighScore)
                {
                    PlayJingleSignal.Dispatch("jingle_score_screen_highscore");
                }
                else
                {
                    PlayJingleSignal.Dispatch("jingle_score_screen_regular");
                }
            }
        }

        void PlayScoreSound(bool param)
        {
            // The flag is forwarded as is to the looping score sound.
            PlaySFXLoopSignal.Dispatch("score_up", param);
        }

        void OnTappedDetected()
        {
            View.SkipAnimations();
        }

        void CloseCurrentView()
        {
            PlaySFXSignal.Dispatch("tap_open");
            TrackFunnelSteps();
            CloseCurrentMainViewSignal.Dispatch();
        }

        void RestartGame()
        {
            ReplayHOSceneSignal.Dispatch();
        }

        void TrackFunnelSteps()
        {
            // Reports the task just finished, one below AtTaskInEpisode. Example: AtTaskInEpisode
            // 3 gives "task2.task_complete".
            this.TrackFunnelSignal.Dispatch(string.Format("task{0}.{1}", this.Player.AtTaskInEpisode - 1, FunnelType.task_complete), false);
            var currentTask = this.Player.CurrentEpisode.OpenTasks.FirstOrDefault();
            // Reported when the next open task costs badges and the episode already has at least
            // that many badges to use.
            if (currentTask != null && currentTask.BadgesCost > 0 && currentTask.BadgesCost <= this.Player.CurrentEpisode.Progress.BadgesToUse)
            {
                this.TrackFunnelSignal.Dispatch(FunnelType.grinded_badge_req_for_task.ToString(), true);
            }
        }
        #endregion
    }
}
