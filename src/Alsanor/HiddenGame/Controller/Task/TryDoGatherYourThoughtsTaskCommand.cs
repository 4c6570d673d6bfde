/*
 * Starts a gather-your-thoughts task by loading MainView.GatherYourThoughtsScene non-additively
 * through the base load-and-retain flow. It does so only when the player's current episode has at
 * least as many badges to use as the task costs. On success it tracks the task start and plays the
 * jingle before loading. Otherwise it shows an out-of-badges popup and fails.
 */
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Views.PlayerItemPopup;

namespace Alsanor.HiddenGame.Controller.Task
{
    using Controller.GameFlow;
    using Model.UI;
    using Model.Player;
    using Model.Player.Progress;

    public class TryDoGatherYourThoughtsTaskCommand : LoadAndRetainUntilContextStartedCommand
    {
		[Inject]
		public ShowPlayerItemPopupSignal ShowPlayerItemPopupSignal { get; set; }
		[Inject]
        public ITask Task { get; set; }
        [Inject]
        public Player Player { get; set; }
		[Inject]
		public PlayJingleSignal PlayJingleSignal { get; set; }
		[Inject]
		public TrackFunnelSignal TrackFunnelSignal { get; set; }

        protected override MainView MainView { get { return MainView.GatherYourThoughtsScene; } }

        protected override bool LoadAdditively { get { return false; } }

        public override void Execute()
        {
            if (Player.CurrentEpisode.Progress.BadgesToUse >= Task.BadgesCost)
			{
				TrackFunnelSignal.Dispatch(FunnelType.task_start.ToString(), true);
                PlayJingleSignal.Dispatch("jingle_start_task");
                base.Execute();
			}
			else
			{
				// The popup shows the shortfall: a cost of 2 with no badges shows 2.
				ShowPlayerItemPopupSignal.Dispatch(PlayerItem.Badge, PopupMessageType.OutOf, Task.BadgesCost - Player.CurrentEpisode.Progress.BadgesToUse, false);
				Fail ();
			}
        }

    }

}
