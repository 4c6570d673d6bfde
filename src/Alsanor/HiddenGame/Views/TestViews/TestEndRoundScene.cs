/*
 * Sets up an end-of-round test: builds an HOGameModel for the configured scene with a find-clue
 * task, the four score parts and the high-score flag from the inspector, and hands it to the first
 * context's GameState.
 */
using UnityEngine;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Views.TestViews
{
	/// <summary>
	/// Test end round state change.
	/// </summary>
	public class TestEndRoundScene : BaseTestScene
	{
		[SerializeField]
		string _sceneToTestId = "S01E00.Scene3";

		[SerializeField]
		int _baseScore = 12345;

		[SerializeField]
		int _hintScore = 67890;

		[SerializeField]
		int _timeScore = 98765;
		[SerializeField]
		int _bonusScore = 43210;

		[SerializeField]
		bool _highScore = true;

		public override void SetupScene()
		{
			var model = new HOGameModel();

			model.Scene = Player.CurrentEpisode.FindItem<Scene>(_sceneToTestId);
			model.Task = new FindClueInSceneTask(Player.CurrentEpisode, model.Scene);

			model.BaseScore = _baseScore;
			model.HintScore = _hintScore;
			model.TimeScore = _timeScore;
			model.BonusScore = _bonusScore;

			model.IsHighScore = _highScore;

			// Replaces any model the GameState instance of the first context already holds.
			InjectionBinderOfFirstContext.GetInstance<GameState>().HOGameModel = model;
		}
	}
}
