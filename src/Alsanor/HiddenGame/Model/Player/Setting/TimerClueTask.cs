/*
 * Timer task bound to a Clue, adding nothing to its base class.
 */
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Model.Player.Setting {
    public class TimerClueTask : BaseTimerTask<TimerClueTask, Clue> {
        public TimerClueTask () {}
    }
}
