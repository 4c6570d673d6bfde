/*
 * Debug command that toggles one task, found by id, in the current episode. It first raises earned
 * badges, and cash for timed tasks, so the task can be afforded. A completed task is reset
 * together with every task that depends on it, and their rewards and scene accesses are reversed.
 * For an incomplete task, its prerequisites are completed and rewarded instead, while the task
 * itself stays incomplete. Episode progress is saved afterwards.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service.Configuration;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Alsanor.HiddenGame.Controller.HiddenDebug
{
    public class DebugUnlockTaskCommand : Command
    {
        [Inject]
        public string TaskId { get; set; }

        [Inject]
        public Player Player { get; set; }

        [Inject]
        public SaveEpisodeProgressSignal SaveEpisodeProgressSignal { get; set; }

        [Inject]
        public GrantRewardsSignal GrantRewardsSignal { get; set; }

        [Inject]
        public GrantSceneAccessesSignal GrantSceneAccessesSignal { get; set; }

        [Inject]
        public TimerPriceConfigManager TimerPriceConfigManager {get; set;}


        public override void Execute()
        {
            Episode episode = Player.CurrentEpisode;
            ITask task = episode.Tasks.Find(t => t.Id == TaskId);
            // Example: 5 spent, 2 to use and a cost of 4 give 5 + max(2, 4) = 9 earned.
            episode.Progress.BadgesEarned = episode.Progress.BadgesSpent + Math.Max(episode.Progress.BadgesToUse, task.BadgesCost);

            if (task is ITimedTask) {
                var timedTask = task as ITimedTask;
                // Cash is only ever raised to the skip price, never lowered.
                Player.Cash = Math.Max(Player.Cash, TimerPriceConfigManager.GetSkipPrice(timedTask));
            }

            if (task.Progress.Completed) {
                RecursiveResetTasks(task);
            } else {
                RecursiveCompleteRequiredTasks(task);
            }

            SaveEpisodeProgressSignal.Dispatch(Player.CurrentEpisode.Progress);
        }

        private void RecursiveCompleteRequiredTasks(ITask task) {
            foreach(ITask requiredTask in task.RequiredTasks) {
                if(!requiredTask.Progress.Completed) {
                    // Deeper prerequisites are completed first; prerequisites that are already
                    // completed are skipped along with their own prerequisites.
                    RecursiveCompleteRequiredTasks(requiredTask);

                    requiredTask.Progress.Complete();
                    GrantRewardsSignal.Dispatch(requiredTask.Rewards, false);
		            GrantSceneAccessesSignal.Dispatch(requiredTask.SceneAccesses);
                }
            }
        }

        private void RecursiveResetTasks(ITask task) {

           if (task.Progress.Completed) {
			    // Rewards are reversed only for tasks that were completed, by granting each reward
			    // with its value negated.
			    GrantRewardsSignal.Dispatch(task.Rewards.ConvertAll(r => new Reward(r.Type, r.Value * -1, true)), false);
				GrantSceneAccessesSignal.Dispatch(task.SceneAccesses.ConvertAll(s => s.Opposite()));
		   }

           task.Progress.Reset();

            // Dependants are the tasks whose RequiredTasks list this one.
            IEnumerable<ITask> tasks = task.Episode.Tasks.Where(t => t.RequiredTasks.Contains(task));
            foreach(ITask reqTask in tasks) {
                RecursiveResetTasks(reqTask);
            }
        }
    }
}
