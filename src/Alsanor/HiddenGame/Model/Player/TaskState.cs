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
  }
}
