/*
 * Prepares a test scene by making the episode task with the configured id, and its first cutscene,
 * the player's current ones.
 */
using System.Linq;
using DesignByContract;
using UnityEngine;
using Alsanor.HiddenGame.Model.General;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Views.TestViews;

public class TestCutscene : BaseTestScene
{
	[SerializeField]
	string _taskId;

	public override void SetupScene()
	{
		// A task whose id matches but that has no cutscenes is passed over.
		var task = Player.CurrentEpisode.Tasks.Find(t => t.Id == _taskId && !t.Cutscenes.IsNullOrEmptyList());

		var cutscene = task.Cutscenes.FirstOrDefault();

		Check.Require(task != null, string.Format("Cannot find Task: {0} for Episode: {1} ", _taskId, Player.CurrentEpisode.Id));

		Player.CurrentTask = task;
		Player.CurrentCutscene = cutscene;
	}
}
