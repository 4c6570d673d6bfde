/*
 * Plays a master-scene task through the base hidden-object flow. The scene is chosen on the first
 * read of SceneToPlay and stored in the task's Item, so later reads return the same scene.
 */
using System.Linq;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.Task
{
    using Controller.GameFlow;
    using Model.Player;

    public class TryDoMasterEpisodeTaskCommand : BaseTryPlayHOSceneCommand
    {
        [Inject]
        public ITask Task { get; set; }

        MasterSceneTask MasterSceneTask { get { return (MasterSceneTask) Task; } }

        protected override Model.Player.Setting.Scene SceneToPlay
        {
			get
			{
                if (MasterSceneTask.Item == null)
                {
                    var masterScene = Task.Episode.FindIncompleteScenes().FirstOrDefault();

                    // Falls back to the first playable scene when none is incomplete; with no
                    // playable scenes at all, First throws InvalidOperationException.
                    MasterSceneTask.Item = masterScene ?? Task.Episode.FindAllPlayableScenes().First();
                }

				return MasterSceneTask.Item;
			}
        }
    }
}
