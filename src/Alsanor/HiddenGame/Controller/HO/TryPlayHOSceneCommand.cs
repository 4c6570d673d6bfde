/*
 * Routes a request to play a hidden-object scene through any open task tied to it before falling
 * back to the base play logic. Execute clears the current task, then tries a clue task for this
 * scene, then a file-part or master-scene task. A hit fails the command and dispatches that task
 * instead of starting the scene.
 */
using System;
using System.Linq;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.HO
{
    public class TryPlayHOSceneCommand : BaseTryPlayHOSceneCommand
    {
        [Inject]
        public Scene Scene { get; set; }

        [Inject]
        public ProcessTaskSignal ProcessTaskSignal { get; set; }

        protected override Scene SceneToPlay
        {
            get { return Scene; }
        }

        public override void Execute()
        {
            // Cleared before any branch runs, so none of them sees the previous task.
            Player.CurrentTask = null;

            if (!TryDoPlaySceneWithFindClueInSceneTask())
            {
                if (!TryDoPlayWithOtherSceneRelatedTasks())
                {
                    base.Execute();
                }
            }
        }

        private bool TryDoPlaySceneWithFindClueInSceneTask()
        {
            var t = Scene.Episode.FindOpenTasks<FindClueInSceneTask>().Where(task => task.Item == Scene).FirstOrDefault();
            if (t != null)
            {
                Fail();
                ProcessTaskSignal.Dispatch(t);
                return true;
            }
            return false;
        }

        private bool TryDoPlayWithOtherSceneRelatedTasks()
        {
			var t = Scene.Episode.FindOpenTasks(new Type[] {typeof(FindFilePartInSceneTask), typeof(MasterSceneTask)}).FirstOrDefault();
			if (t != null)
			{
				// Unlike the clue lookup, the first open task of either type is taken regardless
				// of its item, and it is bound to this scene before dispatch.
				t.Item = Scene;
				Fail();
				ProcessTaskSignal.Dispatch(t);
				return true;
			}
			return false;
        }
    }
}
