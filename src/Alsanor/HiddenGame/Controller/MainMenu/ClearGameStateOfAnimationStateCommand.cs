/*
 * Resets GameState's main-menu animation data: both game models become null, the three pending
 * lists are emptied and MainMenuAnimationsShown is set. That flag makes
 * CheckAndResumeConcludingTaskSequenceCommand fail.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player;

namespace Alsanor.HiddenGame.Controller.MainMenu
{
    public class ClearGameStateOfAnimationStateCommand: Command
    {
        [Inject]
        public GameState GameState { get; set; }

        public override void Execute()
        {
            GameState.HOGameModel = null;
            GameState.PuzzleGameModel = null;

            GameState.ShowStatusUpdateForScenes.Clear();
            GameState.DiscoveredScenesToShow.Clear();
            GameState.UnlockedTasksToShow.Clear();
            GameState.MainMenuAnimationsShown = true;
        }
    }
}
