/*
 * Starts a timed task's timer: it plays the start jingle, calls Start on the task's timer
 * progress, and tracks the timer_started funnel step. No Retain is used, so the sequence continues
 * straight after.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Constants;
namespace Alsanor.HiddenGame.Controller.Task
{
    public class TryDoTimerTaskStartCommand : Command
    {
        [Inject]
        public ITask Task { get; set; }

        [Inject]
        public PlayJingleSignal PlayJingleSignal { get; set; }

        [Inject]
        public TrackFunnelSignal TrackFunnelSignal { get; set; }

        public override void Execute()
        {
            PlayJingleSignal.Dispatch ("jingle_start_task");
           
            var timedTask = Task as ITimedTask;
            timedTask.Progress.Start ();

            TrackFunnelSignal.Dispatch (FunnelType.timer_started.ToString (), true);
        }
	}
}
