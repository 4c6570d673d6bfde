using System;
using System.Collections.Generic;

using Alsanor.HiddenGame.Model.General;
using Alsanor.HiddenGame.Model.Player.Progress;

using UnityEngine;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
  /// <summary>
  /// Static task definition, paired with mutable progress through Progress.
  /// </summary>
  public interface ITask : IdBased, EpisodeObject
  {
    ITaskProgress Progress { get; set; }

    // --- Basic values
    bool PossibleToStart { get; }

    bool ShowHintInJournal { get; }

    /// <summary>
    /// Enable or disable the instant start of the task,
    /// so that the player can't skip the start dialogue.
    /// </summary>
    bool StartImmediately { get; set; }

    /// <summary>
    /// Enable or disable the skip of the completion view and
    /// jump directly back to the journal view.
    /// </summary>
    bool SkipCompleteView { get; set; }

    /// <summary>
    /// Identify the task as a story task.
    /// </summary>
    bool IsStoryTask { get; }

    string VariationName { get; set; }

    /// <summary>
    /// Badges spent to take on the task.
    /// </summary>
    int BadgesCost { get; set; }

    int Points { get; set; }

    // --- Description Item
    IItem Icon { get; set; }

    /// <summary>
    /// Id for the Icon item.
    /// </summary>
    string IconId { get; set; }

    // --- Help Item
    IItem Item { get; set; }

    /// <summary>
    /// Checks whether the given item fits this task's help slot.
    /// </summary>
    bool ItemIsOfCorrectType(IItem item);

    string TypeIconName { get; }

    // --- Dependency 
    List<ITask> RequiredTasks { get; set; }

    /// <summary>
    /// Tasks that follow this one.
    /// </summary>
    IEnumerable<ITask> SuccedingTasks { get; }

    // --- Localization
    string NameKey { get; }

    string ButtonKey { get; }

    string GytKey { get; }

    // --- Gameplay Effect
    List<Reward> Rewards { get; set; }

    List<SceneAccess> SceneAccesses { get; set; }

    Dialogue DialogueStart { get; set; }

    Dialogue DialogueComplete { get; set; }

    List<Cutscene> Cutscenes { get; set; }

    bool HasCutscene { get; }

    /// <summary>
    /// Returns the tasks this one depends on.
    /// </summary>
    List<ITask> GetTaskDependency();

    Sprite Sprite { get; }
  }
}
