/*
 * Debug command that rebuilds scene discovery for the current episode from task state. Every scene
 * is first marked undiscovered. Each scene that is the item of a completed or open task is then
 * marked discovered, and its background load is requested without a callback. Union drops tasks
 * listed in both collections.
 */
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Controller.HiddenDebug
{
    public class DebugCheckRecentlyDiscoveredSceneCommand : Command
    {
        [Inject]
        public Player Player { get; set; }

        [Inject]
        public ILoaderService LoaderService { get; set; }

        public override void Execute()
        {
            DiscoverScenesFromCompletedTasks();
        }

        private void DiscoverScenesFromCompletedTasks()
        {
            //set discovered to false
            foreach (var s in Player.CurrentEpisode.FindAllItems<Scene>()) {
                // Clearing first means scenes tied to no completed or open task end up
                // undiscovered.
                s.Progress.Discovered = false;
            }

            List<ITask> tasks = Player.CurrentEpisode.CompletedTasks.Union(Player.CurrentEpisode.OpenTasks).ToList();

            foreach (var t in tasks) {
                //unlock scene
                if (t.Item is Scene) {
                    Scene s = t.Item as Scene;
                    s.Progress.Discovered = true;
					LoaderService.LoadSceneBackground(s, null);
                }
            }
        }
    }
}
