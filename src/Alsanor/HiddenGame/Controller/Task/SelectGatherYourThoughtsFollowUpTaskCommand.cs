/*
 * Once one follow-up task is chosen, completes every other possible task without the
 * already-completed check, unless it requires one of the possible tasks.
 */
using Alsanor.HiddenGame.Model.Player.Setting;
using strange.extensions.command.impl;
using System.Linq;
using System.Collections.Generic;

namespace Alsanor.HiddenGame.Controller.Task
{
    public class SelectGatherYourThoughtsFollowUpTaskCommand : Command
    {
        [Inject]
        public IEnumerable<ITask> PossibleTasks { get; set; }
        [Inject]
        public ITask SelectedTask { get; set; }

        public override void Execute()
        {
            foreach(var task in PossibleTasks)
            {
                if(task != SelectedTask)
                {
					// Example: with possible A, B and C, where C requires B, choosing A completes
					// B and leaves C open.
					if(task.RequiredTasks.Intersect(PossibleTasks).Count() == 0)
                	   task.Progress.Complete(false);
                }
            }
        }
    }
}
