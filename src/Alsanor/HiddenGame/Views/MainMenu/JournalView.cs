/*
 * Shows the main-menu journal, a slide-in panel of task slots that the mediator fills, reveals and
 * locks. Toggle buttons only raise ShowJournalSignal with the opposite of the shown state; the
 * panel moves only when MoveJournal is called back, which plays the legacy animation forward or
 * backward and reports the final state through a callback. Task slot clicks and slot timer
 * expiries are passed on as signals only while interactionLocked is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class JournalView : BaseView
	{
		[SerializeField] private List<Button> _toggleJournalButtons;
		[SerializeField] private UnlockPanel _unlockPanel;
		
		internal Signal<ITask> TaskButtonClickedSignal = new Signal<ITask>();
		internal Signal<bool> ShowJournalSignal = new Signal<bool>();
        public Signal TimerTimedUpSignal = new Signal();
		
		//state
		private bool _journalShownStatus;
		
		private List<TaskItemView> _taskItems;

		/// <summary>
		/// Set from outside to block task clicks, timer forwarding and back-button handling;
		/// UpdateTasks, ShowNewTasks and a finished animation reset it to false.
		/// </summary>
		internal bool interactionLocked;
		public JournalView() : base()
		{
		}

		public bool ShouldHandleBackButton()
		{ 
			return _journalShownStatus && !interactionLocked;
		}
		
		protected override void Start()
		{
			base.Start();
			_toggleJournalButtons.ForEach(btn => btn.onClick.AddListener(ToggleJournalButtonTapped));
		}
		
		//don't refactor out the button triggered functions ... they need to be called over button clicks inside unity
		public void ToggleJournalButtonTapped()
		{
			// Requests the opposite of the current state; _journalShownStatus itself only changes
			// once AnimateJournal runs.
			ShowJournalSignal.Dispatch(!_journalShownStatus);
		}

		public void MoveJournal(bool state, Action<bool> completedAction)
		{
			// Coroutines cannot run on an inactive object, so in that case the state is applied
			// and the callback called at once, without waiting for the animation.
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(AnimateJournalWithCallback(state, completedAction));
			}
			else
			{
				AnimateJournal(state);
				completedAction(state);
			}
		}
		
		private void AnimateJournal(bool state)
		{
			// Asking for the state already shown does nothing, so the animation does not replay.
			if(state != _journalShownStatus)
			{
				_journalShownStatus = state;
				
				foreach(AnimationState anim in animation)
				{
					anim.speed = state ? 1 : -1;
					// Closing plays backward from the mirrored point: with length 1.0 and time
					// 0.3, time becomes 0.7 and speed -1.
					anim.time = state ? anim.time : anim.length - anim.time;
				}
				
				animation.Play();
			}
		}

		IEnumerator<WaitForEndOfFrame> AnimateJournalWithCallback(bool state, Action<bool> completedAction)
		{
			AnimateJournal(state);
			
			//methode in corouting because we have to wait animation to complete
			while(animation.isPlaying)
			{
				yield return null;
			}
			
			// Unlocks before the callback, so the mediator reacts to an already unlocked view.
			interactionLocked = false;
			completedAction(state);
		}

		//------- UI Property , do not use from mediator --------------
		public List<TaskItemView> TaskItems
		{
			get
			{
				if (_taskItems == null)
				{
					// Built once: inactive children are included and ordered by world y, highest
					// first, so index 0 is the top slot; click and timer handlers are attached
					// only on this first build.
					var items = GetComponentsInChildren<TaskItemView>(true);
					_taskItems = items.OrderByDescending(item => item.GetComponent<RectTransform>().position.y).ToList();
					_taskItems.ForEach(item => item.Clicked += TaskButtonClicked);
					//tells the mediator everytime a timer on one of the views is timed out
					_taskItems.ForEach(item => item.TimerTimedUpSignal.AddListener(() =>
				    {
				        if (!interactionLocked) {
				            TimerTimedUpSignal.Dispatch();
				        }
				    }));
				}
				return _taskItems;
			}
		}

		public void UpdateEpisodeGateTask(ShowEpisodeGateTask task)
		{
			foreach (var taskItem in TaskItems)
			{
				if (taskItem.Task is ShowEpisodeGateTask)
				{
					// Each slot now holding a gate task gets the fresh instance; the mediator
					// calls this every second while the gate task is open.
					taskItem.Task = task;
				}
			}
		}
		
		public void UpdateTasks(IEnumerable<ITask> tasksToShow, List<ITask> newTasksToShow)
		{
			interactionLocked = false;
			
			var i = 0;
			// Tasks fill slots in order and those past the slot count are dropped. With 5 slots
			// and 3 tasks, slots 0 to 2 are filled and 3 and 4 hidden; with 7 tasks all 5 are
			// filled and i ends at 7, so the hiding loop does nothing.
			foreach (var task in tasksToShow) {
				if (i < TaskItems.Count) {
					// Newly unlocked tasks get their slot but stay hidden until ShowNewTasks
					// reveals them.
					TaskItems[i].gameObject.SetActive(!newTasksToShow.Contains(task));
					TaskItems[i].Task = task;
				}
				i++;
			}
			
			for (; i < TaskItems.Count; i++) {
				// disable rest
				TaskItems[i].gameObject.SetActive(false);
			}
		}
		
		public void ShowNewTasks(List<ITask> newTasks, Action shown)
		{
			interactionLocked = false;
			// Only slots that UpdateTasks already assigned a new task are revealed.
			var newItems = TaskItems.Where(tiv=>tiv.Task!=null && newTasks.Contains(tiv.Task));
			var amount = newItems.Count();

			if (amount == 0 && shown != null)
			{
				shown();
			}

			foreach(var newItem in newItems)
			{
				newItem.gameObject.SetActive(true);
				newItem.PlayNewTaskAnimation(()=>{
					// The callback fires once, after the last reveal animation. If no slot
					// matches, it is called at once.
					if(--amount <= 0 && shown != null)
						shown();
				});
			}
		}
		
		public void UpdateChallengesAndMasteryUnlocks(bool finishedEpisode, bool didFirstChallenge, bool didSecondChallenge, bool didMastery)
		{
			_unlockPanel.UpdateUnlocks(finishedEpisode, didFirstChallenge, didSecondChallenge, didMastery);
		}

		private void TaskButtonClicked(ITask task)
		{
			if (interactionLocked)
			{
				return;
			}
			TaskButtonClickedSignal.Dispatch(task);
		}
	}
}
