/*
 * Shows the current episode's trailer; a null trailer means nothing is shown.
 */
using Alsanor.HiddenGame.Model.General;

namespace Alsanor.HiddenGame.Controller.Cutscenes
{
    public class ShowTrailerCommand : ShowCutsceneCommand
    {
        protected override Cutscene CutsceneToShow
        {
            get { return Player.CurrentEpisode.Trailer; }
        }
    }
}
