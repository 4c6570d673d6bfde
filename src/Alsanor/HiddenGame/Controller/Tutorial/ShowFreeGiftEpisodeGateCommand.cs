/*
 * Sets the free gift to the next episode's unlock cost, clamped at zero. A cost of 120 gives 120,
 * and a negative cost gives 0.
 */
using UnityEngine;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
    public class ShowFreeGiftEpisodeGateCommand : BaseShowFreeGiftCommand
    {
        [Inject]
        public EpisodeGateConfigManager EpisodeGateConfigManager { get; set; }

        protected override int Amount
        {
            get { return Mathf.Max(0, EpisodeGateConfigManager.GetNextEpisodeUnlockCost(Player.CurrentEpisode.Id)); }
        }
    }

}
