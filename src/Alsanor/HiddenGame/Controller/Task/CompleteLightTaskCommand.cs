/*
 * Completes a light task through the shared flow, ending on the end-of-round scene.
 */
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller.Task
{
	public class CompleteLightTaskCommand : BaseCompleteTaskCommand
	{
		protected override MainView MainView { get { return MainView.EndRoundScene; } }
	}
}
