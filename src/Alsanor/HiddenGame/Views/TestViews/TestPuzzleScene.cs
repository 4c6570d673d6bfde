/*
 * Picks the task with the configured id whose item is a Puzzle and starts it by dispatching
 * TryDoRotatingTilesPuzzleTaskSignal without the first three commands of its sequence.
 */
using UnityEngine;
using strange.extensions.command.api;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Views.TestViews
{
	public class TestPuzzleScene : BaseTestScene
	{
		[SerializeField]
		string _taskId = "PuzzleTask";

		public override void SetupScene()
		{
			// If no task matches, CurrentTask becomes null and that null is what StartScene
			// dispatches.
			Player.CurrentTask = Player.CurrentEpisode.Tasks.Find (t => t.Id == _taskId && t.Item is Model.Player.Setting.Puzzle);
		}

		public override void StartScene()
		{
			DispatchSignalForCommandSequenceWithoutInitialCommands<TryDoRotatingTilesPuzzleTaskSignal, ITask>(Player.CurrentTask, 3);
		}
	}
}
