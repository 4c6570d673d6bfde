/*
 * Completes a challenge task. On success it counts one more finished challenge before the shared
 * completion flow runs. On failure it listens for a replay request so the hidden-object scene can
 * be retried. The current task stays set, and completion is recorded without the already-completed
 * check.
 */
using Alsanor.HiddenGame.Model.UI;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.Task
{
	public class CompleteChallengeTaskCommand : BaseCompleteTaskCommand
	{
		[Inject]
		public ReplayHOSceneSignal ReplayHOSceneSignal { get; set; }
		[Inject]
		public TryPlayHOSceneSignal TryPlayHOSceneSignal { set; get; }

		protected override MainView MainView { get { return MainView.EndRoundScene; } }
		protected override bool ClearCurrentTask { get { return false; } }
		protected override bool CheckIfAlreadyCompleted { get { return false; } }

        public override void Execute()
        {
			if(this.Task.Progress.Completed)
			{
				var progress = this.Player.CurrentEpisode.Progress.GlobalEpisodeProgress;
				progress.FinishedChallenges++;
			}
			else
			{
                this.ReplayHOSceneSignal.AddListener(HandleReplayHOScene);
			}
            base.Execute();
        }

        private void HandleReplayHOScene()
        {
            if (Player.Energy >= this.GameState.HOGameModel.Scene.EnergyCost)
            {
				// With enough energy for the scene, the command fails and unhooks itself first;
				// the try-play signal is sent either way.
				Fail();
                CleanUpSignalsAndSound();
            }
			TryPlayHOSceneSignal.Dispatch(this.GameState.HOGameModel.Scene);
        }

		private void CleanUpSignalsAndSound()
		{
			ReplayHOSceneSignal.RemoveListener(HandleReplayHOScene);
		}

		public override void Release()
		{
			// Only the task's item is cleared, because ClearCurrentTask is false and the task
			// itself stays current.
			this.Player.CurrentTask.Item = null;
			CleanUpSignalsAndSound();
			base.Release();
		}
	}
}
