/*
 * Starts a hidden-object round for a configured scene, or for a task in that scene, with a given
 * total score. SetupScene finds the scene (creating one if missing), sets its score and picks the
 * optional task. StartScene then dispatches the try-task or try-scene signal with the first three
 * commands of its sequence removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.context.impl;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Views.TestViews
{
	public class TestHOScene : BaseTestScene
	{
		[SerializeField]
		[Regex("^(?<sceneId>scene[1-5]{1})$", "e.g: scene1")]
		string _sceneToTestId;

		[SerializeField]
		string _taskId;

		[SerializeField]
		List<int> _masteryToTest;

		[SerializeField]
		int _scoreToUseForTest;

		public override void SetupScene()
		{
			Player.CurrentScene = Player.CurrentEpisode.FindItem<Scene>(_sceneToTestId);
			if (Player.CurrentScene == null) 
			{
				AlsanorDebug.LogWarning (string.Format("Scene ({0}) not found in Episode, will create one for testing.", _sceneToTestId));
				// A missing scene is replaced by a new one with this id, after a warning, so the
				// test still runs.
				Player.CurrentScene = new Scene(Player.CurrentEpisode, _sceneToTestId);
			}

			Player.CurrentScene.Progress.TotalScore = _scoreToUseForTest;
			
			// With an empty task id CurrentTask is left as it was.
			if (!string.IsNullOrEmpty(_taskId))
			{
				// The task must match both id and current scene; if none does, Find gives null and
				// StartScene falls back to playing the scene.
				Player.CurrentTask = Player.CurrentEpisode.Tasks.Find(t => t.Id == _taskId && t.Item == Player.CurrentScene);
			}
		}

		public override void StartScene()
		{
			if (Player.CurrentTask != null)
			{
				// Resets the task's progress so it is played from the start.
				Player.CurrentTask.Progress.Reset();
				// The three commands are removed from the signal's command binding itself, so
				// later dispatches in this run also skip them.
				DispatchSignalForCommandSequenceWithoutInitialCommands<TryDoFindClueInSceneTaskSignal, ITask>(Player.CurrentTask, 3);
			}
			else 
			{
				DispatchSignalForCommandSequenceWithoutInitialCommands<TryPlayHOSceneSignal, Scene>(Player.CurrentScene, 3);
			}
		}
	}
}
