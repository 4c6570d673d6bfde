/*
 * Applies a list of rewards to the player and persists the result. Each valid reward is added to
 * the matching player counter and sets one of two flags: non-badge rewards lead to a player save,
 * while badge and file-part rewards lead to an episode progress save. When
 * UpdateRoundsWithoutRewardCounter is set, per-type counters of rounds without a reward are reset
 * or incremented, based on the reward types in the list.
 */
namespace Alsanor.HiddenGame.Controller.Common
{
	using strange.extensions.command.impl;
	using Alsanor.HiddenGame.Model.Player.Progress;
	using Alsanor.HiddenGame.Model.Player.Setting;
	using Alsanor.HiddenGame.Util;
	using static Alsanor.Services.SBS;
    using System.Collections.Generic;
	using System.Linq;
	using Alsanor.HiddenGame.Constants;
    
    public class GrantRewardsCommand : Command
    {
        [Inject]
        public Player Player { get; set; }
        
		[Inject]
        public List<Reward> Rewards { get; set; }

        [Inject]
        public SaveCurrentPlayerSignal SaveCurrentPlayerSignal { get; set; }

		[Inject]
		public SaveEpisodeProgressSignal SaveEpisodeProgressSignal { get; set; }
            
        [Inject]
		public bool UpdateRoundsWithoutRewardCounter { get; set; }
        
		public override void Execute()
        {
            bool gotNonBadgesRewards = false;
            bool gotBadgesRewards = false;

			foreach (var reward in Rewards)
			{
				// Negative values are reported as errors and skipped, unless the reward allows
				// them, in which case they subtract from the counter.
				if( (reward.Value < 0) && ! reward.AllowNegativeValues)
				{
                    ErrorTracking.NotifyError(
						"Negative Reward", 
						string.Format("Reward of type {0} with negative value: {1}. Will be skipped.", reward.Type, reward.Value), 
						Alsanor.Services.ErrorTracking.SbsErrorTracking.LogSeverity.Error);
					continue;
				}

                // Zero-value rewards change nothing and set no save flag.
                if (reward.Value == 0)
                {
                    continue;
                }
                switch (reward.Type)
                {
                    case PlayerItem.Cash:
                        Player.Cash += reward.Value;
                        gotNonBadgesRewards = true;
                        break;
                    case PlayerItem.Energy:
                        Player.Energy += reward.Value;
                        gotNonBadgesRewards = true;
                        break;
                    case PlayerItem.EnergyRefill:
                        // EnergyRefill ignores Value and sets energy straight to the maximum; if
                        // energy is already full, nothing changes and no save is triggered.
                        if (! Player.FullEnergy) //only refill if not full
                        {
                            Player.Energy = GameConstants.MAX_PLAYER_ENERGY;
                            gotNonBadgesRewards = true;
                        }
                        break;
                    case PlayerItem.HintToken:
                        Player.RegularHintCharge += reward.Value;
                        gotNonBadgesRewards = true;
                        break;
                    case PlayerItem.SuperHintToken:
                        Player.SuperHintCharge += reward.Value;
                        gotNonBadgesRewards = true;
                        break;
					case PlayerItem.Badge:
						Player.CurrentEpisode.Progress.BadgesEarned += reward.Value;
                        gotBadgesRewards = true;
                        break;
					case PlayerItem.FilePart:
						// File parts count only while the current task is a
						// FindFilePartInSceneTask; otherwise the reward is dropped without an
						// error.
						if(Player.CurrentTask != null)
							if(Player.CurrentTask is FindFilePartInSceneTask)
						{
							FindFilePartInSceneTask task = (FindFilePartInSceneTask)Player.CurrentTask;
							task.Progress.FilePartsCollected += reward.Value;
							gotBadgesRewards = true;
						}
						break;
                }
            }

            if(UpdateRoundsWithoutRewardCounter)
            {
				// Types come from the whole list, including rewards skipped above for zero or
				// negative values, so those still reset their counter.
				var gotRewards = Rewards.Select(r=> r.Type).Distinct();

                Player.RoundsWithoutGettingEnergyReward = 
                    CalcRoundsWithoutReward(Player.RoundsWithoutGettingEnergyReward, gotRewards, PlayerItem.Energy);

                // Regular and super hint tokens share one counter, and either type resets it.
                Player.RoundsWithoutGettingHintReward = 
                    CalcRoundsWithoutReward(Player.RoundsWithoutGettingHintReward, gotRewards, PlayerItem.HintToken, PlayerItem.SuperHintToken);

                Player.RoundsWithoutGettingCashReward = 
                    CalcRoundsWithoutReward(Player.RoundsWithoutGettingCashReward, gotRewards, PlayerItem.Cash);

				// The file-part counter is touched only while a file-part task is active;
				// otherwise it neither grows nor resets.
				if(Player.CurrentTask != null)
				if(Player.CurrentTask is FindFilePartInSceneTask)
				{
					Player.RoundsWithoutGettingFilePartReward = 
						CalcRoundsWithoutReward(Player.RoundsWithoutGettingFilePartReward, gotRewards, PlayerItem.FilePart);
				}
            }

			if( gotNonBadgesRewards )
				SaveCurrentPlayerSignal.Dispatch ();
			
			if( gotBadgesRewards && Player.CurrentEpisode != null)
                SaveEpisodeProgressSignal.Dispatch(Player.CurrentEpisode.Progress);
        }

        /// <summary>
        /// Returns 0 if any of rewardTypes occurred this round, else the old count plus one. For
        /// example, counts of 3 with only Cash granted give 4 for energy and 0 for cash.
        /// </summary>
        private int CalcRoundsWithoutReward(int roundsWithoutGettingReward,
			IEnumerable<PlayerItem> gotRewardsOfType, params PlayerItem[] rewardTypes)
        {
            if (gotRewardsOfType.Intersect(rewardTypes).Count() > 0) 
            {
                return 0;
            }
            else 
            {
                return roundsWithoutGettingReward + 1;
            }
        }
    }
}
