/*
 * Item and purchase kinds tracked for the player.
 */
namespace Alsanor.HiddenGame.Model.Player.Progress
{
    public enum PlayerItem
    {
        Cash,
        Energy,
        Badge,
        HintToken,
        SuperHintToken,
		FilePart,
        TaskTimerSkip,
        EpisodeGateSkip,
        ConditionalEnergyRefill,
        EpisodePreorder,
        EnergyRefill,
        /// <summary>
        /// Hint and SuperHint share the token values, so each pair compares equal.
        /// </summary>
        Hint = HintToken,
        SuperHint = SuperHintToken
    }
}
