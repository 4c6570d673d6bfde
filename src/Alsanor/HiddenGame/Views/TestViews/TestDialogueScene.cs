/*
 * Prepares a dialogue test by putting one task's start or completion dialogue into
 * Player.CurrentDialogue, using the episode, task id and dialogue type set in the inspector or
 * through SetConfig.
 */
using UnityEngine;
using DesignByContract;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Views.TestViews
{
	public class TestDialogueScene : BaseTestScene
	{
		[SerializeField]
		DialogueType _dialogueType;
		
		[SerializeField]
		string _taskId = string.Empty;

		/// <summary>
		/// The base class reads _episodeId in Awake and calls SetupScene once the first context
		/// starts, so values set later are not used.
		/// </summary>
		public void SetConfig(string episodeId, string taskId, DialogueType dialogueType)
		{
			_episodeId = episodeId;
			_taskId = taskId;
			_dialogueType = dialogueType;
		}

		public enum DialogueType
		{
			Start,
			Complete
		}

		public override void SetupScene()
		{
			// Check.Require stops setup with a message naming the ids when no task has this id or
			// the chosen dialogue is null.
			var task = Player.CurrentEpisode.Tasks.Find (t => t.Id == _taskId);
			Check.Require(task!=null, string.Format("Cannot find Task: {0} for Episode: {1} ", _taskId, _episodeId));

			Dialogue dialogue = null;
			switch (_dialogueType)
			{
				case DialogueType.Complete:
					dialogue = task.DialogueComplete;
					break;
				case DialogueType.Start:
					dialogue = task.DialogueStart;
					break;
			}

			Check.Require(dialogue != null, string.Format("Cannot find DialogueType: {0} for Task: {1} in Episode: {2} ", _dialogueType.ToString(), _taskId, _episodeId));
			Player.CurrentDialogue = dialogue;
		}

	}
}
