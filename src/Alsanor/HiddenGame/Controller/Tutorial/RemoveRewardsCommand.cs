/*
 * Strips the rewards from the hidden-object game model: both reward object ids are set to empty
 * strings and the Rewards collection is emptied.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.HOGame;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
    public class RemoveRewardsCommand : Command
    {
        [Inject]
        public HOGameModel HOGameModel { get; set; }

        public override void Execute()
        {
            HOGameModel.randomRewardObjectId = string.Empty;
            HOGameModel.filePartRewardObjectId = string.Empty;
            HOGameModel.Rewards.Clear();
        }
    }
}
