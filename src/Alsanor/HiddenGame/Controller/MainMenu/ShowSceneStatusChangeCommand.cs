/*
 * Main-menu animation step that passes the scenes with pending status updates to their scene
 * buttons, and empties that list once the animation completes.
 */
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Controller.MainMenu
{
    public class ShowSceneStatusChangeCommand : BaseMainMenuAnimationCommand
    {
        [Inject]
        public ShowSceneStatusChangeAtSceneButtonsSignal ShowSceneStatusChangeAtSceneButtonsSignal { get; set; }

        protected override bool ShouldPlayAnimation()
        {
            return !ListExtensions.IsNullOrEmptyList(GameState.ShowStatusUpdateForScenes);
        }

        protected override void PerformAnimation()
        {
            // The whole list goes in one dispatch, unlike the per-scene dispatch for discovered
            // scenes.
            ShowSceneStatusChangeAtSceneButtonsSignal.Dispatch(GameState.ShowStatusUpdateForScenes);
        }

        protected override void OnAnimationCompleted()
        {
            GameState.ShowStatusUpdateForScenes.Clear();
        }
    }
}
