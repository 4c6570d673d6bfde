/*
 * Defines the shared base for episode tasks, typed by a progress class T and an item type K. Tasks
 * are read from JSON holding only ids for their prerequisites, item, icon and scene accesses.
 * Assigning Episode afterwards turns those ids into object references and builds dialogue and
 * cutscene ids from the task's complete id. The id properties return the linked object's id when
 * one is resolved and the stored id otherwise, so data written back keeps its references. Progress
 * is created on demand and points back to its task, and the prerequisite list drives start checks,
 * journal hints and dependency collection.
 */
using System.Collections.Generic;
using System.Linq;

using DesignByContract;

using LitJson;

using UnityEngine;

using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Constants;

using ITimedTask = Alsanor.HiddenGame.Model.Player.Setting.ITimedTask;
using TimerProgress = Alsanor.HiddenGame.Model.Player.Progress.ITimerTaskProgress;

using Cutscene = Alsanor.HiddenGame.Model.General.Cutscene;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
  [System.Serializable]
  public abstract class BaseTask<T, K> : IdBased, EpisodeObject, ITask
        where T : ITaskProgress, new()
        where K : IItem
  {
    private List<string> _requiredTasksIds = new List<string>();

    private string _id;
    private T _progress;
    private string _itemId;
    private string _iconId;

    private Episode _episode;

    /// <summary>
    /// Every list starts empty so later loops and checks never meet null; InitDialogues is virtual
    /// and runs here, so a subclass override executes before that subclass's own constructor body.
    /// </summary>
    public BaseTask()
    {
      Points = GameConstants.DEFAULT_TASK_POINTS;
      RequiredTasks = new List<ITask>();
      SceneAccesses = new List<SceneAccess>();
      Rewards = new List<Reward>();
      Cutscenes = new List<Cutscene>();
      Rewards = new List<Reward>();
      InitDialogues();
    }

    public BaseTask(Episode episode)
          : this()
    {
      Episode = episode;
    }

    public BaseTask(Episode episode, K item)
          : this(episode)
    {
      Item = item;
    }

    #region Attributes needed by Splitted or not By Interface

    /// <summary>
    /// These explicit interface members let ITask callers use untyped progress and items; the
    /// setters cast, so a value of the wrong concrete type throws InvalidCastException.
    /// </summary>
    [JsonIgnore]
    ITaskProgress ITask.Progress
    {
      get
      {
        return Progress;
      }
      set
      {
        Progress = (T)value;
      }
    }

    IItem ITask.Item
    {
      get
      {
        return Item;
      }
      set
      {
        Item = (K)value;
      }
    }

    [JsonIgnore]
    public virtual string TypeIconName
    {
      get
      {
        // The item type is checked first: K deriving from Puzzle gives the puzzle icon, and K
        // deriving from Character gives the dialogue icon. Only otherwise does a task class
        // implementing ITimedTask get the timer icon, and anything else gets the scene icon. K
        // being exactly Puzzle or Character does not match IsSubclassOf.
        var iconName = "icon_scene";
        if (typeof(K).IsSubclassOf(typeof(Puzzle)))
        {
          iconName = "icon_puzzle";
        }
        else if (typeof(K).IsSubclassOf(typeof(Character)))
        {
          iconName = "icon_dialogue";
        }
        else if (typeof(ITimedTask).IsAssignableFrom(GetType()))
        {
          iconName = "icon_timer";
        }
        return iconName;
      }
    }

    [JsonIgnore]
    public virtual string CompleteId
    {
      get
      {
        // Needs an episode; joins episode id and task id, e.g. episode "ep1" and task "findkey"
        // give "ep1.findkey".
        Check.Require(Episode != null);
        return string.Format("{0}.{1}", Episode.Id, Id);
      }
    }

    public string Id
    {
      get
      {
        return _id;
      }
      set
      {
        // Removes spaces and lowers case, e.g. "Find Key" becomes "findkey"; once an episode is
        // set, dialogue and cutscene ids are rebuilt to match.
        _id = value != null ? value.Replace(" ", string.Empty).ToLower() : value;
        if (Episode != null)
        {
          UpdateIds();
        }
      }
    }

    [JsonIgnore]
    public T Progress
    {
      get
      {
        // For reference types default(T) is null, so a new T is made on first access and linked
        // back to this task.
        if (_progress == null)
        {
          _progress = default(T) != null ? default(T) : new T();
          _progress.Task = this;
        }
        return _progress;
      }
      set
      {
        _progress = value;
        if (_progress != null)
        {
          _progress.Task = this;
        }
      }
    }

    public virtual bool PossibleToStart
    {
      get
      {
        // Startable only while incomplete and when there are no prerequisites or every
        // prerequisite is completed.
        return !Progress.Completed &&
               (RequiredTasks.IsNullOrEmptyList() ||
                RequiredTasks.All(task => task.Progress.Completed));
      }
    }

    [JsonIgnore]
    public virtual bool ShowHintInJournal
    {
      get
      {
        // Shown only for tasks that wait for the player, can start, and whose badge cost the
        // episode's unused badges cover; with the default cost of 0, any non-negative badge count
        // passes.
        return !StartImmediately &&
                PossibleToStart &&
                !(Episode.Progress.BadgesToUse < BadgesCost);
      }
    }

    [JsonIgnore]
    public virtual bool StartImmediately
    {
      get
      {
        return false;
      }
      set
      {
      }
    }

    [JsonIgnore]
    public virtual string VariationName
    {
      get
      {
        return string.Empty;
      }
      set
      {
      }
    }

    [JsonIgnore]
    public virtual bool SkipCompleteView
    {
      get
      {
        return false;
      }
      set
      {
      }
    }

    /// <summary>
    /// The type of task this is, used to identify the task in context of a plot, etc.
    /// 
    /// return true for normal tasks, false for special tasks (Found Clue While Traveling for example)
    /// </summary>
    [JsonIgnore]
    public virtual bool IsStoryTask
    {
      get
      {
        return true;
      }
    }

    [JsonIgnore]
    public K Item { get; set; }

    // Used by json mapper
    public bool ItemIsOfCorrectType(IItem item)
    {
      return item is K;
    }

    public string ItemId
    {
      get
      {
        // Once the item is linked its id wins; before that the id read from JSON is returned, so
        // writing out an unlinked task keeps the reference.
        return Item != null ? Item.Id : _itemId;
      }
      set
      {
        _itemId = value;
      }
    }

    // Cheat to get rid of some problematic inheritance since some stuff only needs the icon and not the whole item
    [JsonIgnore]
    public IItem Icon { get; set; }

    public string IconId
    {
      get
      {
        return Icon != null ? Icon.Id : _iconId;
      }
      set
      {
        _iconId = value;
      }
    }

    [JsonIgnore]
    public virtual Episode Episode
    {
      get
      {
        return _episode;
      }
      set
      {
        // A non-null episode resolves the stored ids, so it must be assigned after those ids are
        // loaded; prerequisites that cannot be found are logged and skipped rather than stopping
        // the load.
        _episode = value;
        if (_episode != null)
        {
          foreach (var requiredTaskId in RequiredTasksIds)
          {
            var task = _episode.Tasks.FirstOrDefault(task2 => task2.Id.EqualsIgnoreCase(requiredTaskId));
            if (task == null)
            {
              AlsanorDebug.LogError(string.Format("Deserialization Error: Could not find required task for id '{0}' in episode, the 'requiring' task is: {1}", requiredTaskId, Id));
              continue;
            }
            RequiredTasks.AddIfNotAlreadyPresent(task, false);
          }

          if (!string.IsNullOrEmpty(ItemId))
          {
            // Cheat for problematic inheritance relations with some tasks
            Item = _episode.FindItem<K>(ItemId);
          }
          if (!string.IsNullOrEmpty(IconId))
          {
            // Cheat for problematic inheritance relations with some tasks
            Icon = _episode.FindItem(IconId);
          }

          foreach (SceneAccess sceneAccess in SceneAccesses)
          {
            if (!string.IsNullOrEmpty(sceneAccess.SceneId))
            {
              sceneAccess.Scene = _episode.FindItem<Scene>(sceneAccess.SceneId);
            }
          }
          // Runs last, when the episode exists, because the ids it builds depend on CompleteId.
          UpdateIds();
        }
      }
    }

    // Variables used for relations between tasks in the JSONs
    [JsonIgnore]
    public List<ITask> RequiredTasks { get; set; }

    public List<string> RequiredTasksIds
    {
      get
      {
        // Linked tasks take precedence; a null or empty linked list falls back to the ids read
        // from JSON.
        return !RequiredTasks.IsNullOrEmptyList() ? RequiredTasks.ConvertAll((task => task.Id)) : _requiredTasksIds;
      }
      set
      {
        _requiredTasksIds = value;
      }
    }

    [JsonIgnore]
    public IEnumerable<ITask> SuccedingTasks
    {
      get
      {
        // Matches tasks that list this one as a prerequisite by reference; without an episode the
        // result is empty.
        return _episode == null
                ? new List<ITask>()
                : _episode.Tasks.Where(t => t.RequiredTasks.Contains(this));
      }
    }

    [JsonIgnore]
    public virtual int BadgesCost
    {
      get
      {
        return 0;
      }
      set
      {
      }
    }

    [JsonIgnore]
    public virtual int CashCost
    {
      get
      {
        return 0;
      }
      set
      {
      }
    }

    public virtual int Points { get; set; }

    #endregion

    #region LocaKeys

    [JsonIgnore]
    public string NameKey
    {
      get
      {
        return string.Format("{0}.Name", CompleteId);
      }
    }

    [JsonIgnore]
    public virtual string ButtonKey
    {
      get
      {
        // Uses the runtime class name, so all tasks of one class share a button label, e.g.
        // "CinematicTask.Button".
        return string.Format("{0}.Button", GetType().Name);
      }
    }


    [JsonIgnore]
    public string GytKey
    {
      get
      {
        return string.Format("{0}.Gyt", CompleteId);
      }
    }

    #endregion

    #region Rewards

    public List<Reward> Rewards { get; set; }

    #endregion

    public List<SceneAccess> SceneAccesses { get; set; }

    #region Dialogues

    public Dialogue DialogueStart { get; set; }

    public Dialogue DialogueComplete { get; set; }

    #endregion

    public List<Cutscene> Cutscenes { get; set; }

    [JsonIgnore]
    public bool HasCutscene
    {
      get
      {
        return !Cutscenes.IsNullOrEmptyList();
      }
    }

    [JsonIgnore]
    public Sprite Sprite
    {
      get
      {
        // The separate icon item is preferred over the task's item; the result is null when
        // neither is linked.
        if (Icon != null)
        {
          return Icon.Sprite;
        }
        if (Item != null)
        {
          return Item.Sprite;
        }
        return null;
      }
    }

    public List<ITask> GetTaskDependency()
    {
      // Collects this task and every transitive prerequisite, and the HashSet drops tasks that are
      // reached by several paths. Without an episode, only this task is returned. The recursion
      // keeps no visited set, so it relies on the prerequisites forming no cycle.
      var dependency = new HashSet<ITask> { this };
      if (Episode == null || RequiredTasks.Count == 0)
      {
        return dependency.ToList();
      }

      foreach (ITask task in RequiredTasks)
      {
        dependency.UnionWith(task.GetTaskDependency());
      }
      return dependency.ToList();
    }

    protected virtual void InitDialogues()
    {
      DialogueStart = new Dialogue();
      DialogueComplete = new Dialogue();
    }

    private void UpdateIds()
    {
      // Each dialogue is null-checked because subclasses may create only some of them; cutscenes
      // are keyed by task state, e.g. "ep1.findkey.<state>".
      if (DialogueStart != null)
      {
        DialogueStart.Id = string.Format("{0}.dialogue_start", CompleteId);
      }
      if (DialogueComplete != null)
      {
        DialogueComplete.Id = string.Format("{0}.dialogue_complete", CompleteId);
      }
      foreach (Cutscene cutscene in Cutscenes)
      {
        cutscene.Id = string.Format("{0}.{1}", CompleteId, cutscene.TaskState);
      }
    }

    public override string ToString()
    {
      return CompleteId;
    }
  }
}
