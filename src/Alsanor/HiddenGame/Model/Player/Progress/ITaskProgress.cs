/*
 * Tracks one task's progress, linked back to its task, with start, complete and reset steps.
 */
using System;

using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Model.Player.Progress
{
  public interface ITaskProgress : IdBased
  {
    ITask Task { get; set; }

    void Start();

    void Complete(bool check = true);

    void Reset();

    bool CanBeCompleted { get; }

    bool Completed { get; }
  }
}
