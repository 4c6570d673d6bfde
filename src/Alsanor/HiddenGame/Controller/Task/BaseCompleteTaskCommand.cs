using System.Collections.Generic;
using System.Linq;
using Alsanor.HiddenGame.Controller.GameFlow;
using strange.extensions.command.impl;
using System;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Controller.Backgrounds;
using strange.extensions.context.api;

namespace Alsanor.HiddenGame.Controller.Task
{
	/// <summary>
	/// Base for commands that finish a task: grants scene accesses and rewards, records newly
	/// opened tasks and scenes, saves episode progress, then loads the end view additively unless
	/// the task skips it.
	/// </summary>
	public abstract class BaseCompleteTaskCommand : LoadAndRetainUntilContextExitedCommand
	{
		[Inject]
		public Model.Player.Progress.Player Player { get; set; }
		protected virtual ITask Task { get { return this.Player.CurrentTask; } }
		[Inject]
		public GrantRewardsSignal GrantRewardsSignal { get; set;}
		[Inject]
		public GrantSceneAccessesSignal GrantSceneAccessesSignal { get; set; }
		[Inject]
		public ShowJournalSignal ShowJournalSignal { get; set; }
		[Inject]
		public PlayJingleSignal PlayJingleSignal { get; set; }
		[Inject]
		public ShowMainMenuSignal ShowMainMenuSignal { get; set; }
		[Inject]
		public SaveEpisodeProgressSignal SaveEpisodeProgressSignal { get; set; }
		[Inject]
		public Model.Player.GameState GameState { get; set; }
		[Inject]
		public ITrackingService TrackingService { set; get; }
		[Inject]
		public StopAudioPlayListSignal StopAudioPlayListSignal { get; set; }
		[Inject]
		public GenericConfigurationManager GenericConfigurationManager { get; set; }

		protected override bool LoadAdditively { get { return true; } }
		/// <summary>
		/// Subclasses that keep the task after completion return false so Release leaves
		/// Player.CurrentTask set.
		/// </summary>
		protected virtual bool ClearCurrentTask { get { return true; } }
		protected virtual bool CheckIfAlreadyCompleted { get { return true; } }

		public override void Execute()
		{
			if(this.Task != null)
			{
				// Badge cost is added before completion runs, so it counts even when the complete
				// view is skipped.
				Player.CurrentEpisode.Progress.BadgesSpent += Player.CurrentTask.BadgesCost;
				if(!this.Task.SceneAccesses.IsNullOrEmptyList())
				{
					this.GrantSceneAccessesSignal.Dispatch(this.Task.SceneAccesses);
				}

				// Must run before the reward check below, because it is what marks the task's
				// progress as completed.
				ProcessCompleteTask();

				this.ShowJournalSignal.Dispatch(false);

				if(!this.Task.SkipCompleteView)
				{
					if(this.Task.Progress.Completed)
					{
						// Task is done, now check the rewards
						if(this.Task.Rewards.IsNullOrEmptyList())
						{
							//something went wrong. Don't let the player down. Drop standard task rewards
							this.Task.Rewards = this.GenericConfigurationManager.StandardTaskRewards;
						}
						else
						{
							// Only the first conditional refill in the list is swapped.
							int index = this.Task.Rewards.FindIndex(reward => reward.Type == PlayerItem.ConditionalEnergyRefill);
							if(index >= 0)
							{
								this.SwapConditionalRefillReward(index);
							}
						}
						this.GrantRewardsSignal.Dispatch(this.Task.Rewards, false);
					}

					// The view is loaded only when the complete view is not skipped; otherwise the
					// current task is just cleared.
					base.Execute();
				}
				else
				{
					this.ClearCurrentTaskAndShowMainMenu();
				}
			}
			else
			{
				this.ClearCurrentTaskAndShowMainMenu();
			}
		}

		/// <summary>
		/// Decides the conditional refill at grant time: above MaxEnergyForRefill it becomes a
		/// random reward, otherwise a single energy refill.
		/// </summary>
		private void SwapConditionalRefillReward(int conditionalRefillIndex)
		{
			if(this.Player.Energy > this.GenericConfigurationManager.MaxEnergyForRefill)
			{
				//player has more than the max amount of energy; replace the conditional reward by a random other reward
				List<Reward> rewards = this.GenericConfigurationManager.RandomTaskRewards;
				Reward randomReward = rewards[RandomHelper.Next(rewards.Count)];
				this.Task.Rewards[conditionalRefillIndex] = randomReward;
			}
			else
			{
				//replace by the normal energy refill
				this.Task.Rewards[conditionalRefillIndex] = new Reward(PlayerItem.EnergyRefill, 1);
			}
		}

		protected virtual void ProcessCompleteTask()
		{
			// saving task ids that are open before completing the task
			List<ITask> prevOpenTasks = new List<ITask>(Task.Episode.OpenTasks);

			Task.Progress.Complete(this.CheckIfAlreadyCompleted);

			this.TrackingService.TrackTaskCompleted(Task);
			// comparing current open tasks with previous ones to find newly opened tasks
			var newlyOpenedTasks = Task.Episode.OpenTasks.Where(task => !prevOpenTasks.Contains(task));

			foreach (var newTask in newlyOpenedTasks)
			{
				// don't show task in journal if task should start immediately
				if (!newTask.StartImmediately)
				{
					GameState.UnlockedTasksToShow.Add(newTask);
				}

				if (newTask.Item is Model.Player.Setting.Scene)
				{
					var scene = newTask.Item as Model.Player.Setting.Scene;

					// if the scene is not discovered until now, add it the the discovered scenes
					// to be able to show it in the characters scene
					if(!scene.Progress.Discovered)
					{
						scene.Progress.Discovered = true;

						// don't show scene in journal if task should start immediately
						if (!newTask.StartImmediately)
						{
							GameState.DiscoveredScenesToShow.Add(scene);
						}
					}
				}
			}
			// The playable scene count is only recounted when some scene was newly discovered in
			// this or an earlier pass still pending display.
			if (!GameState.DiscoveredScenesToShow.IsNullOrEmptyList())
			{
				Task.Episode.Progress.GlobalEpisodeProgress.PlayableScenes = Task.Episode.FindAllItems<Model.Player.Setting.Scene>().Where(s => s.Progress.Discovered).Count();
			}
			SaveEpisodeProgressSignal.Dispatch(Task.Episode.Progress);

		}

		private void ClearCurrentTaskAndShowMainMenu()
		{
			if(ClearCurrentTask)
			{
				this.Player.CurrentTask = null;
			}
			this.ShowMainMenuSignal.Dispatch(true);
		}

        /// <summary>
        /// Clears the current task on release, after the view has been shown.
        /// </summary>
        public override void Release()
        {
        	ClearCurrentTaskAndShowMainMenu();
            base.Release();
        }
    }
}
