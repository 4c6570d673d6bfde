/*
 * A task with a timer period in minutes, a skip-cost override, and timer progress that hides the
 * base Progress property.
 */
using System;

using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.General;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
    public interface ITimedTask : IdBased, EpisodeObject, ITask
    {
        float TimerPeriodInMinutes { get; set; }

        int OverwriteSkipTimerCost { get; set; }

        new ITimerTaskProgress Progress { get; set; }
    }
}
