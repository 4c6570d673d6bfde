/*
 * Defines scene-bound tasks: finding listed clues in a scene, finding file parts, and a master
 * scene task. The clue task stores clue ids from JSON and, once an episode is attached, resolves
 * them into clue objects. The other two use their bare id as complete id and report themselves as
 * non-story tasks.
 */
using System.Collections.Generic;
using System.Linq;

using LitJson;

using UnityEngine;

using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
	#region FindClueInSceneTask

	public class FindClueInSceneTask : BaseTask<TaskProgress<FindClueInSceneTask>, Scene>
  {
    private List<Clue> _cluesToFind = new List<Clue>();
    private List<string> _cluesToFindIds = new List<string>();

    public FindClueInSceneTask()
    {
    }

    public FindClueInSceneTask(Episode episode)
            : base(episode)
    {
    }

    public FindClueInSceneTask(Episode episode, Scene item)
            : base(episode, item)
    {
    }

    #region implemented abstract members of BaseTask

    [JsonIgnore]
    public override Episode Episode
    {
      get
      {
        return base.Episode;
      }
      set
      {
        // Base resolution runs first; each clue id is matched case-insensitively against the
        // episode's items, and an id matching nothing or a non-clue item becomes a null entry.
        base.Episode = value;
        if (value != null)
        {
          CluesToFind = CluesToFindIds.ConvertAll(clueId => value.Items.FirstOrDefault(item => item.Id.EqualsIgnoreCase(clueId)) as Clue);
        }
      }
    }

    #endregion

    [JsonIgnore]
    public List<Clue> CluesToFind
    {
      get
      {
        // Never returns null; a null list is replaced by an empty one.
        return _cluesToFind ?? (_cluesToFind = new List<Clue>());
      }
      set
      {
        _cluesToFind = value;
      }
    }

    public List<string> CluesToFindIds
    {
      get
      {
        if (!CluesToFind.IsNullOrEmptyList())
        {
          // When clues are linked, the ids come from the non-null clues and overwrite the stored
          // list, so unresolved ids drop out of the written data.
          return _cluesToFindIds = CluesToFind.Where(c => c != null).Select(c => c.Id).ToList();
        }
        return _cluesToFindIds ?? (_cluesToFindIds = new List<string>());
      }
      set
      {
        _cluesToFindIds = value;
      }
    }

    public override bool StartImmediately { get; set; }

    public override string VariationName { get; set; }
  }

  #endregion

  #region FindFilePartInSceneTask

  public class FindFilePartInSceneTask : BaseTask<FindFilePartTaskProgress, Scene>
  {
    public FindFilePartInSceneTask()
    {
    }

    /// <summary>
    /// Excluded from JSON, so it must be set in code.
    /// </summary>
    [JsonIgnore]
    public int FilePartsToFind { get; set; }

    [JsonIgnore]
    public override string ButtonKey
    {
      get
      {
        // Keyed by task id rather than class name, so each file-part task can carry its own button
        // label.
        return string.Format("{0}.Button", Id);
      }
    }

    [JsonIgnore]
    public override string CompleteId
    {
      get
      {
        // The bare id keeps keys and ToString working without an episode, e.g. task "findparts"
        // stays "findparts".
        return string.Format("{0}", Id);
      }
    }

    [JsonIgnore]
    public override bool IsStoryTask
    {
      get
      {
        return false;
      }
    }
  }

  #endregion

  /// <summary>
  /// Deprecated!!!
  /// 
  /// Not used anymore. For Old Json reasons only
  /// </summary>
  public class MasterSceneTask : BaseTask<MasterSceneTaskProgress, Scene>
  {
    public MasterSceneTask()
    {
    }

    #region implemented abstract members of BaseTask

    [JsonIgnore]
    public override string CompleteId
    {
      get
      {
        // As with the file-part task, the bare id is used, so no episode is required.
        return string.Format("{0}", Id);
      }
    }

    [JsonIgnore]
    public override bool IsStoryTask
    {
      get
      {
        return false;
      }
    }

    #endregion
  }
}
