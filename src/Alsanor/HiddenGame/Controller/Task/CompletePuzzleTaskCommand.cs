/*
 * Completes a puzzle task by first granting any positive energy earned in the puzzle as its own
 * reward, then running the shared completion flow that shows the end-of-round scene.
 */
using System;
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller.Task
{
    public class CompletePuzzleTaskCommand : BaseCompleteTaskCommand
    {
        protected override MainView MainView { get { return MainView.EndRoundScene; } }

        public override void Execute()
        {
            if (GameState.PuzzleGameModel.CurrentEnergyReward > 0)
            {
                var rewards = new List<Reward>();
                // The fractional reward is floored, so 2.7 grants 2 energy, while 0.5 passes the
                // check above yet grants 0.
                rewards.Add(new Reward(PlayerItem.Energy, (int) Math.Floor(GameState.PuzzleGameModel.CurrentEnergyReward)));
                 
                GrantRewardsSignal.Dispatch(rewards, false);
            }

            base.Execute();
        }
    }
}
