/*
 * Pauses or resumes a round by the injected Status: true disables the colliders of all active
 * objects so none can be tapped, false enables them again.
 */
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Util;
using System;

namespace Alsanor.HiddenGame.Controller.HO
{
    public class HOPauseCommand : Command
    {
        [Inject]
        public Boolean Status { get; set; }

        [Inject]
        public HOGameModel HOGameModel { get; set; }

        [Inject]
        public HOEndGameSignal HOEndGameSignal { get; set; }

        [Inject]
        public HOFinishGameSignal HOFinishGameSignal { get; set; }

        public override void Execute()
        {
            // ActiveObjects is filled during scene setup, so a pause arriving earlier is logged
            // and ignored.
            if (HOGameModel.ActiveObjects == null)
            {
                AlsanorDebug.LogError("Scene not fully loaded, but gets paused");
                return;
            }


            Array.ForEach(HOGameModel.ActiveObjects, activeObj =>
            {
                if (activeObj != null && activeObj.Collider != null)
                {
                    activeObj.Collider.enabled = !Status;                    
                }
            });

            HOGameModel.Paused = Status;

            // Resuming ends the round if everything was found while paused, because
            // HOItemFoundCommand skips its end check during a pause.
            if (!Status && HOGameModel.AllObjectsFound)
            {
                this.HOFinishGameSignal.Dispatch();
                this.HOEndGameSignal.Dispatch();
            }
        }
    }
}
