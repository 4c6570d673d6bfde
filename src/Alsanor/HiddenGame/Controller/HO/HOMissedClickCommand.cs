/*
 * Counts a tap that hit no hidden object in HOGameModel.MissedClicks and plays the incorrect-tap
 * sound.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.HOGame;

namespace Alsanor.HiddenGame.Controller.HO
{
    public class HOMissedClickCommand : Command
    {
        [Inject]
        public HOGameModel HOGameModel { get; set; }

        [Inject]
        public PlaySFXSignal PlaySFXSignal { get; set; }

        public override void Execute()
        {
            HOGameModel.MissedClicks++;
            PlaySFXSignal.Dispatch("tap_incorr");
        }
    }
}
