/*
 * Makes the injected task current and resets the task state to the before-start dialogue. It then
 * dispatches the try-do signal bound to the task.
 */
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Player.Progress;

using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Task
{
	public class ProcessTaskCommand : Command
	{
		[Inject]
		public ITask Task { get; set; }
		[Inject]
		public Model.Player.Progress.Player Player { get; set; }
		[Inject]
		public Model.Player.GameState GameState { get; set; }

		public override void Execute()
		{
			Player.CurrentTask = Task;
			GameState.TaskState = Model.Player.TaskState.before_start_dialogue;
			// The signal is resolved using the task's runtime type as the binding name, so each
			// task type needs its own binding.
			var doTaskSignal = injectionBinder.GetInstance<TryDoTaskSignal>(Task.GetType());
			doTaskSignal.Dispatch(Task);
		}
	}
}
