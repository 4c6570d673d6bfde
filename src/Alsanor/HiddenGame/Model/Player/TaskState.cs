namespace Alsanor.HiddenGame.Model.Player
{
  /// <summary>
  /// Dialogue phase of a task, listed in the order they occur.
  /// </summary>
  public enum TaskState
  {
    before_start_dialogue,
    after_start_dialogue,
    before_complete_dialogue,
    after_complete_dialogue,
    /// <summary>The task is open and its start dialogue is due.</summary>
    Open = before_start_dialogue,
    /// <summary>The task is done and its complete dialogue is due.</summary>
    TASK_ONE_DONE = before_complete_dialogue,
  }
}
