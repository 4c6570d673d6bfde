/*
 * Main-menu animation step that announces each newly discovered scene. It plays when GameState has
 * discovered scenes pending, dispatches ShowSceneDiscoveredSignal once per scene, and empties the
 * list when the animation completes.
 */
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.MainMenu
{
    public class ShowRecentlyDiscoveredSceneCommand : BaseMainMenuAnimationCommand
    {

        [Inject]
        public ShowSceneDiscoveredSignal ShowSceneDiscoveredSignal { get; set; }

        protected override bool ShouldPlayAnimation()
        {
            return !ListExtensions.IsNullOrEmptyList(GameState.DiscoveredScenesToShow);
        }

        protected override void PerformAnimation()
        {
            foreach (var scene in GameState.DiscoveredScenesToShow)
            {
                ShowSceneDiscoveredSignal.Dispatch(scene);
            }
        }

        protected override void OnAnimationCompleted()
        {
            // Cleared only on completion; a pause leaves the scenes pending.
            GameState.DiscoveredScenesToShow.Clear();
        }
    }
}
