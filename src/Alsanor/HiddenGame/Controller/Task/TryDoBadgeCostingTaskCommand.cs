/*
 * Gates the start of a task that costs badges. With enough badges in the task's episode, it tracks
 * the task start and lets the sequence go on, playing the start jingle unless the task is a
 * CinematicTask. Otherwise it fails and clears the player's current task. It then shows an
 * out-of-badges popup and waits for that popup to finish before highlighting the available badges
 * and hiding the journal.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Views.PlayerItemPopup;

namespace Alsanor.HiddenGame.Controller.Task
{
    public class TryDoBadgeCostingTaskCommand : Command
    {
        [Inject]
        public ITask Task { get; set; }
		[Inject]
		public ShowPlayerItemPopupSignal ShowPlayerItemPopupSignal { get; set; }
        [Inject]
        public Model.Player.Progress.Player Player { get; set; }
		[Inject]
		public PlayJingleSignal PlayJingleSignal { get; set; }
		[Inject]
		public PlayerItemPopupCompletedSignal PlayerItemPopupCompletedSignal { get; set; }
		[Inject]
		public ShowAvailableBadgesSignal ShowAvailableBadgesSignal { get; set; }
		[Inject]
		public ShowJournalSignal ShowJournalSignal { get; set; }
		[Inject]
		public TrackFunnelSignal TrackFunnelSignal { get; set; }

        public override void Execute ()
        {
			if (Task.Episode.Progress.BadgesToUse >= Task.BadgesCost) {
				TrackFunnelSignal.Dispatch (FunnelType.task_start.ToString (), true);
				if (!(Task is CinematicTask)) {
					PlayJingleSignal.Dispatch ("jingle_start_task");
				}
			} else {
				Fail ();
				Player.CurrentTask = null;
				// The amount shown is the shortfall: a cost of 3 with 1 badge to use shows 2.
				ShowPlayerItemPopupSignal.Dispatch (PlayerItem.Badge, PopupMessageType.OutOf, Task.BadgesCost - Task.Episode.Progress.BadgesToUse, false);
				PlayerItemPopupCompletedSignal.AddListener (HighlightAvailableBadges);
			}
        }

		void HighlightAvailableBadges ()
		{
			// Removed first, so each failed attempt runs this handler once.
			PlayerItemPopupCompletedSignal.RemoveListener (HighlightAvailableBadges);
			ShowAvailableBadgesSignal.Dispatch ();
			ShowJournalSignal.Dispatch (false);
		}
    }
}
