/*
 * Opens the journal as a main-menu animation step when there are newly unlocked tasks to show. It
 * also opens when any open task in the current episode wants a journal hint, or is a timed task
 * whose skip price the player's cash covers.
 */
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Controller.MainMenu
{
	public class CheckToShowJournalCommand : BaseMainMenuAnimationCommand
	{
		[Inject]
		public Player Player { get; set; }

		[Inject]
		public ShowJournalSignal ShowJournalSignal { get; set; }

		[Inject]
		public TimerPriceConfigManager TimerPriceConfigManager { get; set; }

		protected override bool ShouldPlayAnimation()
		{
			if (GameState.UnlockedTasksToShow.Count > 0)
			{
				return true;
			}

			foreach (ITask task in Player.CurrentEpisode.OpenTasks) {
				if (task.ShowHintInJournal)
				{
					return true;
				}

				// Example: cash 50 and a skip price of 50 open the journal, since the comparison
				// is inclusive.
				if	(task is ITimedTask && Player.Cash >= TimerPriceConfigManager.GetSkipPrice((ITimedTask)task))
				{
					return true;
				}
			}

			return false;
		}

		protected override void PerformAnimation()
		{
			ShowJournalSignal.Dispatch(true);
		}

		protected override void OnAnimationCompleted() {}
	}
}
