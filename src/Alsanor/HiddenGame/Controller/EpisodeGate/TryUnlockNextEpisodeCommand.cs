/*
 * Spends player cash to pass the episode gate. When Cash covers Cost, the cost is deducted,
 * ActOnPurchase applies the effect, the purchase is tracked and episode progress is saved.
 * Otherwise the command fails and the out-of-cash prompt is shown. Subclasses change the price,
 * the tracked item and the effect through the virtual members.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Controller.EpisodeGate
{
    public class TryUnlockNextEpisodeCommand : Command
    {
        [Inject]
        public Player Player { get; set; }

        [Inject]
        public ShowOutOfItemSignal ShowOutOfItemSignal { get; set; }

        [Inject]
        public IEpisodeManager EpisodeManager { get; set; }

        [Inject]
        public EpisodeGateConfigManager EpisodeGateConfigManager { get; set; }

        [Inject]
        public TrackFunnelSignal TrackFunnelSignal { get; set; }

        [Inject]
        public ITrackingService TrackingService { get; set; }

        [Inject]
        public SaveEpisodeProgressSignal SaveEpisodeProgressSignal { get; set; }

        [Inject]
        public ITimeService TimeService { get; set; }


        protected virtual int Cost
        {
            get { return EpisodeGateConfigManager.GetNextEpisodeUnlockCost(Player.CurrentEpisodeId); }
        }
        protected virtual PlayerItem PurchasedItem
        {
            get { return PlayerItem.EpisodeGateSkip; }
        }

        public override void Execute()
        {
            // For example, 50 cash against a cost of 30 leaves 20; 20 cash against 30 fails and
            // leaves cash unchanged.
            if (Player.Cash >= Cost) {
                Player.Cash -= Cost;
                ActOnPurchase();
                TrackingService.TrackInGamePurchase(PurchasedItem, Cost, 1);
                SaveEpisodeProgressSignal.Dispatch(Player.CurrentEpisode.Progress);
            } else {
                Fail();
                ShowOutOfItemSignal.Dispatch(PlayerItem.Cash);
            }
        }

        protected virtual void ActOnPurchase()
        {
            int episodeIndex = EpisodeManager.GetNextEpisodeIndex(Player.CurrentEpisodeId);
            // Marks the current episode finished at one hour after DateTime.MinValue.
            Player.CurrentEpisode.Progress.DateFinished = DateTime.MinValue.AddHours(1);
            // For next-episode index 3, the funnel key is episode3.episodegate_skipped.
            TrackFunnelSignal.Dispatch(string.Format("episode{0}.{1}", episodeIndex, FunnelType.episodegate_skipped), false);
        }
    }
}
