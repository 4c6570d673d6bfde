/*
 * Creates a crash marker file when the recorded session end is earlier than the session start.
 */
using System;
using System.IO;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Controller.Common
{
    public class AddMissingCrashMarkerCommand : Command
    {
        [Inject]
        public Player Player { get; set; }

        public override void Execute()
        {
            DateTime sessionStart = AppConstants.GetSessionStart();
            DateTime sessionEnd = AppConstants.GetSessionEnd();

            if (sessionEnd < sessionStart)
            {
                // The file name is the session start in ticks, so each such session gets its own
                // marker.
                File.Create(AppConstants.CRASH_MARKER_DIR + sessionStart.Ticks);
            }


        }
    }
}
