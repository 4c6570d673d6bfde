/*
 * Looks for an open task in the current episode that is flagged to start immediately. If one
 * exists, the command fails and the first such task is dispatched for processing; otherwise
 * nothing happens.
 */
using System.Linq;
using strange.extensions.command.impl;

using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Controller.Task
{
	public class ProcessNewTaskImmediateCommand : Command
	{
		[Inject]
		public Model.Player.Progress.Player Player { get; set; }
		[Inject]
		public ProcessTaskSignal ProcessTaskSignal { set; get; }

		public override void Execute()
		{
			var openTasks = Player.CurrentEpisode.OpenTasks;
			if(openTasks.Count() > 0)
			{
				var imediateTask = openTasks.FirstOrDefault(t => t.StartImmediately);
				if(imediateTask != null)
				{
					Fail();
					AlsanorDebug.Log(new object[] { "Will start Task immediately: "+imediateTask.Id });
					ProcessTaskSignal.Dispatch(imediateTask);
				}
			}
		}
	}
}
