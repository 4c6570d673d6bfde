/*
 * Starts a swipe-puzzle task by loading its scene through the shared puzzle start flow.
 */
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller.Task
{
	public class DoSwipePuzzleTaskCommand : DoBasePuzzleTaskCommand
	{
		protected override MainView MainView { get { return MainView.SwipePuzzleScene; } }
	}
}
