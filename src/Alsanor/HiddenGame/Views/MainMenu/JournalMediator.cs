using System;
using System.Collections;
using System.Linq;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class JournalMediator : strange.extensions.mediation.impl.Mediator, IMainMenuSubviewShown
	{
		[Inject] public JournalView View { get; set; }
		[Inject] public ProcessTaskSignal ProcessTaskSignal { get; set; }
		[Inject] public EpisodeProgressUpdatedSignal EpisodeProgressUpdatedSignal { get; set; }
		[Inject] public MainMenuSubviewShownSignal MainMenuSubviewShownSignal { get; set; }
		[Inject] public ShowEpisodeMapSignal ShowEpisodeMapSignal { get; set; }
		[Inject] public MoveBottomBarSignal MoveBottomBarSignal { get; set; }
		[Inject] public ShowJournalSignal ShowJournalSignal { get; set; }
		[Inject] public ShowNewTasksInJournalSignal ShowNewTasksInJournalSignal{ get; set; }
		[Inject] public ShowEpisodeGateSignal ShowEpisodeGateSignal { get; set; }
		[Inject] public PlaySFXSignal PlaySFXSignal { get; set; }
		[Inject] public Alsanor.HiddenGame.Model.Player.Progress.Player Player { get; set; }
		[Inject]public IEpisodeManager EpisodeManager { get; set; }
		[Inject] public ShowNextMainMenuAnimationSignal ShowNextMainMenuAnimationSignal { get; set; }
		[Inject] public CheckToShowJournalSignal CheckToShowJournalSignal { get; set; }
		[Inject] public LoadGlobalMapSceneSignal LoadGlobalMapSceneSignal { get; set; }
		[Inject] public Model.Player.GameState GameState { get; set; }
		[Inject] public LoadEpisodeSignal LoadEpisodeSignal { get; set; }
		[Inject] public EpisodeGateConfigManager EpisodeGateConfigManager{ get; set; }
		[Inject] public CanDoTryDoSignal CanDoTryDoSignal { get; set; }
		
		//MediatorState
		private bool _journalAnimating;
		private bool _journalOpen;
		
		private ShowEpisodeGateTask episodeGateTask;

		public override void OnRegister ()
		{
			base.OnRegister ();
			
			//When progress for an episode changes, update UI as well
			EpisodeProgressUpdatedSignal.AddListener(HandleEpisodeProgressUpdated);
			
			//Handles hiding / showing as others views show
			MainMenuSubviewShownSignal.AddListener(MainMenuSubviewShown);

			//User UI interaction / manual journal toggling
			View.ShowJournalSignal.AddListener(MoveJournal);

			//Task Interaction
			View.TaskButtonClickedSignal.AddListener(ProcessTaskSignal.Dispatch);
			View.TimerTimedUpSignal.AddListener(CheckToShowJournal);

			//Other moving of journal
			ShowJournalSignal.AddListener(MoveJournal);

			//Handle Journal Animation in MainMenu for new tasks
			ShowNewTasksInJournalSignal.AddListener(HandleShowNewTasksUnlocked);

            // Any try-do start locks task clicks and the back button until the next task refresh,
            // new-task reveal or finished journal animation clears the lock.
            CanDoTryDoSignal.AddListener(HandleTryDoSucessfullyStarted);

			UpdateTasks();
		}

		public override void OnRemove() 
		{
			EpisodeProgressUpdatedSignal.RemoveListener(HandleEpisodeProgressUpdated);
			MainMenuSubviewShownSignal.RemoveListener(MainMenuSubviewShown);
			View.ShowJournalSignal.RemoveListener(MoveJournal);
			View.TaskButtonClickedSignal.RemoveListener(ProcessTaskSignal.Dispatch);
			View.TimerTimedUpSignal.RemoveListener(CheckToShowJournal);
			ShowJournalSignal.RemoveListener(MoveJournal);
			ShowNewTasksInJournalSignal.RemoveListener(HandleShowNewTasksUnlocked);
			CanDoTryDoSignal.RemoveListener(HandleTryDoSucessfullyStarted);
			// Pops the back handler in case the mediator is removed while the journal is still
			// open.
			BackButtonView.PopBackButtonHandler(HandleBackButtonPressed);
		}

		private void MoveJournal(bool status)
		{
			// Cleared again only in HandleJournalAnimated, so back presses are ignored for the
			// whole slide.
			_journalAnimating = true;
			_journalOpen = status;
			View.MoveJournal(status, HandleJournalAnimated);
			MoveBottomBarSignal.Dispatch(status);
			PlaySFXSignal.Dispatch(status ? "journal_in" : "journal_out");

			// Dispatching our own view type makes other subviews close; MainMenuSubviewShown
			// ignores this type, so the journal does not close itself.
			if(status)
			{
				//if the journal is is in now we will close all other open views
				MainMenuSubviewShownSignal.Dispatch(View.GetType());

				//handle back button for now
				BackButtonView.PushBackButtonHandler(HandleBackButtonPressed);
			}
			else
			{
				// Closing always brings up the episode map, even when the journal was already
				// closed.
				ShowEpisodeMapSignal.Dispatch();
			}
		}
			
		private void HandleBackButtonPressed()
		{
			// False while the journal is hidden or interaction is locked.
			if(!View.ShouldHandleBackButton()) return;
			//don't let users break shit, ignore back buttons while journal is animating
			if(_journalAnimating) return;
			
			MoveJournal(false);
		}

		private void HandleEpisodeProgressUpdated(Model.Player.Progress.EpisodeProgress episodeProgress)
		{
			UpdateTasks();
		}

		private void HandleShowNewTasksUnlocked()
		{
			View.ShowNewTasks(GameState.UnlockedTasksToShow, HandleNewTasksShown);
		}

		private void HandleNewTasksShown()
		{
			// Cleared only after the reveal finishes, so a task refresh during the animation still
			// keeps these slots hidden.
			GameState.UnlockedTasksToShow.Clear() ;
			ShowNextMainMenuAnimationSignal.Dispatch();
		}
		
		//called after opening or close sequence is done
		private void HandleJournalAnimated(bool statusOnFinish)
		{
			// The back handler is popped only on a close; an open keeps it pushed until a later
			// close.
			_journalAnimating = false;
			if(!statusOnFinish)
			{
				BackButtonView.PopBackButtonHandler(HandleBackButtonPressed);
			}
			//do not move this code above, we need the notification at least when the journal has been moved away
			ShowNextMainMenuAnimationSignal.Dispatch();
		}

		private void HandleTryDoSucessfullyStarted(){
			View.interactionLocked = true;
		}
		
		public void MainMenuSubviewShown(Type viewType)
		{
			if(viewType != View.GetType() && _journalOpen)
			{
				// Any other subview forces a close of an open journal. An already closed journal
				// is left alone, so no bottom bar, sound or map signals fire.
				MoveJournal(false);
			}
		}

		private void CheckToShowJournal()
		{
			//when a task time has passed we check to see if we want to show journal again
			CheckToShowJournalSignal.Dispatch() ;
		}

		private void UpdateTasks()
		{
			var episode = Player.CurrentEpisode;
			// Only the first open gate task is tracked. When none is open the field becomes null,
			// which ends the loop in UpdateEpisodeGateTask.
			episodeGateTask = episode.FindOpenTasks<ShowEpisodeGateTask>().FirstOrDefault();
			// Coroutines cannot start on an inactive object, so the gate countdown is not driven
			// while hidden.
			if (episodeGateTask != null && gameObject.activeInHierarchy)
			{
				StartCoroutine(UpdateEpisodeGateTask());
			}
			
			View.UpdateTasks(episode.OpenTasks, GameState.UnlockedTasksToShow);
			var finishedChallenges = episode.Progress.GlobalEpisodeProgress.FinishedChallenges;
			// Thresholds on finished challenges: 2 finished gives first and second true and
			// mastery false; 3 or more unlocks all.
			View.UpdateChallengesAndMasteryUnlocks(episode.Progress.IsFinished, finishedChallenges >= 1, finishedChallenges >= 2, finishedChallenges >= 3);
		}

		private IEnumerator UpdateEpisodeGateTask()
		{
			// Refreshes countdown and state once per second until UpdateTasks clears the field.
			while (episodeGateTask != null)
			{
				episodeGateTask.TimeLeft = EpisodeGateConfigManager.RemainingUnlockTimeForNextEpisode(Player.CurrentEpisodeId);
				episodeGateTask.State = GetEpisodeGateState(episodeGateTask);
				View.UpdateEpisodeGateTask(episodeGateTask);
				yield return new UnityEngine.WaitForSeconds(1);
			}
		}

		private ShowEpisodeGateTask.EpisodeGateState GetEpisodeGateState(ShowEpisodeGateTask task)
		{
			// A zero or negative remaining time means the gate is open. Otherwise a preorder
			// outranks the released-and-payable check.
			if (task.TimeLeft.Ticks > 0)
			{
				if (Player.GlobalProgress[Player.CurrentEpisodeId].HasPreorderedNextEpisode)
				{
					return ShowEpisodeGateTask.EpisodeGateState.HasPreordered;
				}
				if (EpisodeManager.GetNextEpisodeIsReleased(Player.CurrentEpisodeId))
				{
					return ShowEpisodeGateTask.EpisodeGateState.CanPay;
				}
				return ShowEpisodeGateTask.EpisodeGateState.CanPreorder;
			}
			return ShowEpisodeGateTask.EpisodeGateState.CanPlay;
		}
	}
}
