/*
 * Adds timing to task progress: a settable start date, a read-only completion date and remaining
 * span, an immediate-completion call and a time service link.
 */
using System;

using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Model.Player.Progress
{
  public interface ITimerTaskProgress : IdBased, ITaskProgress
  {
    DateTime StartDate { get; set; }

    DateTime CompleteDate { get; }

    TimeSpan TimeSpanTillCompletion { get; }

    bool Started { get; }

    void CompleteTimeNow();

    void LinkTimeService(ITimeService timeService);
  }
}
