/*
 * Preorders the next episode through the unlock purchase flow, but at the preorder price. It is
 * tracked as EpisodePreorder and only sets HasPreorderedNextEpisode instead of marking the episode
 * finished.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Controller.EpisodeGate
{
    public class TryPreorderNextEpisodeCommand : TryUnlockNextEpisodeCommand
    {
        protected override int Cost
        {
            get { return EpisodeGateConfigManager.PreorderPrice; }
        }
        protected override PlayerItem PurchasedItem
        {
            get { return PlayerItem.EpisodePreorder; }
        }

        protected override void ActOnPurchase()
        {
            Player.CurrentEpisode.Progress.GlobalEpisodeProgress.HasPreorderedNextEpisode = true;
        }
    }
}
