/*
 * Starts the hidden-object scene held in the task's Item through the base scene-play flow. A task
 * marked StartImmediately plays no jingle and may play even where the base check would refuse.
 */
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.Task
{
    using Controller.GameFlow;
    using Model.Player;

    public class TryDoFindClueInSceneTaskCommand : BaseTryPlayHOSceneCommand
    {
        [Inject]
        public ITask Task { get; set; }

		protected override Model.Player.Setting.Scene SceneToPlay {
			get { return (Scene) Task.Item; }
		}

		protected override bool ShouldPlayJingle {
			get { return !Task.StartImmediately; }
		}
		protected override bool CanPlayGame {
			get { return Task.StartImmediately || base.CanPlayGame; }
		}

    }

}
