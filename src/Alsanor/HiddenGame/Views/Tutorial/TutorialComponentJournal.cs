/*
 * Runs the journal task tutorials. For the timer-start, timer-skip and badge steps it shows the
 * tutorial object, plays that step's clip and hooks the tutorial button to dispatch
 * ProcessTaskSignal with the current episode's first open task. Other steps do nothing, and
 * ResetTutorialUI unhooks the button and hides the object.
 */
using System.Linq;	
using Alsanor.HiddenGame.Model.Tutorial;
using UnityEngine;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Views.Tutorial
{
	public class TutorialComponentJournal : BaseTutorialComponent
	{
		[Inject]
		public ProcessTaskSignal ProcessTaskSignal {
			get;
			set;
		}

		[Inject]
		public Player Player {
			get;
			set;
		}

		[SerializeField]
		private GameObject _tutorialObject;
		
		[SerializeField]
		private Animation _animation;
		
		[SerializeField]
		private AnimationClip _badgeTaskAnimation;
		
		[SerializeField]
		private AnimationClip _timerTaskStartAnimation;
		
		[SerializeField]
		private AnimationClip _timerTaskSkipAnimation;

		[SerializeField]
		private UnityEngine.UI.Button _tutorialTaskButton;

		private bool _clicked;

		public override void SetupTutorialUI(TutorialStep tutorialType) {
			switch (tutorialType) {
			case TutorialStep.TimerTaskStart:
				EnableTutorialAndPlayAnimation(_timerTaskStartAnimation);
				break;
			case TutorialStep.TimerTaskSkip:
				EnableTutorialAndPlayAnimation(_timerTaskSkipAnimation);
				break;
			case TutorialStep.BadgeTask:
				EnableTutorialAndPlayAnimation(_badgeTaskAnimation);
				break;
			}
		}

		private void EnableTutorialAndPlayAnimation (AnimationClip clip)
		{
			// Cleared on each setup, so each step allows exactly one dispatch however often the
			// button is pressed.
			_clicked = false;
			_tutorialTaskButton.onClick.AddListener (SendProcessTaskSignal);
			_tutorialObject.SetActive (true);
			_animation.clip = clip;
			_animation.Play ();
		}

		private void SendProcessTaskSignal ()
		{
			if (_clicked) {
				return;
			}

			_clicked = true;
			// First() throws when the episode has no open tasks.
			ProcessTaskSignal.Dispatch (Player.CurrentEpisode.OpenTasks.First ());
		}

		public override void ResetTutorialUI ()
		{
			_tutorialTaskButton.onClick.RemoveListener (SendProcessTaskSignal);
			_tutorialObject.SetActive (false);
		}
	}
}
