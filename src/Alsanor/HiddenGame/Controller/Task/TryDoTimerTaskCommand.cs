/*
 * Routes a timed task by its timer progress. A task whose timer has not started goes to
 * TryDoTimerTaskStartSignal, and a started one goes to TryDoTimerTaskCompleteSignal. The same
 * action therefore starts the timer first and tries to complete it later.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.Task
{
    public class TryDoTimerTaskCommand : Command
    {
        [Inject]
        public ITask Task { get; set; }

        [Inject]
        public TryDoTimerTaskStartSignal TryDoTimerTaskStartSignal { get; set; }

        [Inject]
        public TryDoTimerTaskCompleteSignal TryDoTimerTaskCompleteSignal { get; set; }

        [Inject]
        public Model.Player.GameState GameState { get; set; }

        public override void Execute ()
        {
            var timedTask = Task as ITimedTask;
            if (!timedTask.Progress.Started)
            {
                TryDoTimerTaskStartSignal.Dispatch(Task);
            } else {
                TryDoTimerTaskCompleteSignal.Dispatch(Task);
            }
        }
    }
}
