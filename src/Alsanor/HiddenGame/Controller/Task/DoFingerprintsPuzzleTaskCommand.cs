/*
 * Starts a fingerprints-puzzle task by loading its scene through the shared puzzle start flow.
 */
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller.Task
{
	public class DoFingerprintsPuzzleTaskCommand : DoBasePuzzleTaskCommand
	{
		protected override MainView MainView
		{
			get { return MainView.FingerprintsPuzzleScene; }
		}
	}
}
