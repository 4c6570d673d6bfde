/*
 * Applies each scene access, in list order, to its scene's progress and queues the scene in
 * GameState for a status update. Only MasteryLock uses Value, adding it to the lock; the other
 * types set fixed flags. So for one scene, a later lock or unlock entry overrides an earlier one.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Setting;
using System;
using System.Collections.Generic;

namespace Alsanor.HiddenGame.Controller.Common
{
    public class GrantSceneAccessesCommand : Command
    {
        [Inject]
        public List<SceneAccess> SceneAccesses { get; set; }

		[Inject]
		public GameState GameState { get; set; }
            
		#region implemented abstract members of ICommand

		public override void Execute ()
        {
            foreach(SceneAccess sceneAccess in SceneAccesses)
            {
                AlsanorDebug.Log(string.Format("Granting {0} to {1} with value {2}",
                    sceneAccess.Type, sceneAccess.Scene.Id, sceneAccess.Value));

				// Scenes are queued before the switch, so an access type not handled below is
				// still shown as a status update.
				GameState.ShowStatusUpdateForScenes.Add (sceneAccess.Scene);
                
                switch(sceneAccess.Type)
                {
                    case AccessType.MasteryLock:
                        sceneAccess.Scene.Progress.MasteryLock += sceneAccess.Value;
                        break;
                    case AccessType.SceneLock:
                        sceneAccess.Scene.Progress.Disabled = true;
                        break;
                    case AccessType.SceneUnlock:
                        sceneAccess.Scene.Progress.Disabled = false;
                        break;
                    case AccessType.SceneExpansion:
                        sceneAccess.Scene.Progress.Expanded = true;
                        break;
                    case AccessType.SceneContraction:
                        sceneAccess.Scene.Progress.Expanded = false;
                        break;
                }
            }
		}

		#endregion
	}
}
