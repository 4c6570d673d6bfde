/*
 * Links the gather-your-thoughts view to the player's current task, which is cast to
 * GatherYourThoughtsTask at registration and throws if it is another type. On the start signal it
 * shows frames for that task and its incomplete succeeding tasks. A task picked in the view is
 * dispatched along with the same incomplete follow-ups, and the view's completion dispatches the
 * end signal. Each handler removes its own listener, so each acts at most once.
 */
using Alsanor.HiddenGame.Controller;
using System;
using System.Linq;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;


namespace Alsanor.HiddenGame.Views.GatherYourThoughts
{
	public class GatherYourThoughtsMediator : strange.extensions.mediation.impl.Mediator
	{
		[Inject] public GatherYourThoughtsView View { get; set; }

		[Inject] public Model.Player.Progress.Player Player { get; set; }

		[Inject] public GatherYourThoughtsStartGameSignal GatherYourThoughtsStartGameSignal { get; set; }

		[Inject] public GatherYourThoughtsEndGameSignal GatherYourThoughtsEndGameSignal { get; set; }

		[Inject] public SelectGatherYourThoughtsFollowUpTaskSignal SelectGatherYourThoughtsFollowUpTaskSignal { get; set; }

		GatherYourThoughtsTask _task;

		public override void OnRegister()
		{
			GatherYourThoughtsStartGameSignal.AddListener(StartGame);

			_task = (GatherYourThoughtsTask)Player.CurrentTask;

			View.TaskSelectedSignal.AddListener(HandleTaskSelected);
			View.CompleteSignal.AddListener(HandleViewCompleteSignal);
		}

		public override void OnRemove()
		{
			// The two view-signal listeners are removed by their own handlers when they first
			// fire.
			GatherYourThoughtsStartGameSignal.RemoveListener(StartGame);
		}

		void HandleTaskSelected(ITask task)
		{
			View.TaskSelectedSignal.RemoveListener(HandleTaskSelected);
			// Where is lazy, so completion is read when the receiver enumerates the follow-ups,
			// not at dispatch.
			SelectGatherYourThoughtsFollowUpTaskSignal.Dispatch(task, _task.SuccedingTasks.Where(t => t.Progress.Completed == false));
		}

		void HandleViewCompleteSignal()
		{
			View.CompleteSignal.RemoveListener(HandleViewCompleteSignal);
			GatherYourThoughtsEndGameSignal.Dispatch();
		}

		void StartGame()
		{
			GatherYourThoughtsStartGameSignal.RemoveListener(StartGame);
			View.ShowFrames(_task, _task.SuccedingTasks.Where(t => t.Progress.Completed == false));
		}
	}
}
