/*
 * Holds the saved player profile and the per-episode, per-scene and per-task progress objects,
 * plus the rules that keep their values in range. Player owns counters, episode ids and runtime
 * links, and members marked JsonIgnore are neither written to nor read from JSON. EpisodeProgress
 * stores completed task ids, timer start dates and scene progress, and
 * SetEpisodeAndRelinkSubProgresses pushes that saved state into a loaded Episode's task and scene
 * objects. Badge and finish data live in a separate GlobalEpisodeProgress that EpisodeProgress
 * forwards to. TaskProgress<T> and its subclasses decide completion, some from derived values
 * instead of the stored flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DesignByContract;
using LitJson;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.General;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Util;

namespace Alsanor.HiddenGame.Model.Player.Progress
{
	[Serializable]
	public class Player
	{
		public Player()
		{
			// The constructor relies on Reset for all starting values; no episode is linked yet,
			// so its final relink step is skipped.
			Reset();
		}

		private int _energy;
		/// <summary>
		/// Energy, Cash and both hint charges clamp negative assignments to 0, so spending more
		/// than the balance leaves 0: Cash 5 minus 10 stores 0.
		/// </summary>
		public int Energy
		{
			get { return _energy; }
			set { _energy = Math.Max(0, value); }
		}

		/// <summary>
		/// True at or above MAX_PLAYER_ENERGY; Energy has no upper clamp, so it can exceed that
		/// maximum.
		/// </summary>
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public bool FullEnergy
		{
			get { return Energy >= GameConstants.MAX_PLAYER_ENERGY; }
		}

        public int NextEnergyRechargeDate;
        public int MaxEnergyModDate;

		private int _cash;
		public int Cash
		{
			get { return _cash; }
			set { _cash = Math.Max(0, value); }
		}

		private int _regularHintCharge;
		public int RegularHintCharge
		{
			get { return _regularHintCharge; }
			set { _regularHintCharge = Math.Max(0, value); }
		}

		private int _superHintCharge;
		public int SuperHintCharge
		{
			get { return _superHintCharge; }
			set { _superHintCharge = Math.Max(0, value); }
		}

		public int RoundsWithoutGettingEnergyReward;
		public int RoundsWithoutGettingHintReward;
		public int RoundsWithoutGettingCashReward;
		public int RoundsWithoutGettingFilePartReward;

		public bool Cheated;

		public List<String> AllEpisodeIds = new List<String>();
		private String _currentEpisodeId;
		public String CurrentEpisodeId
		{
			// A linked Episode wins over the stored id, so after CurrentEpisode is set the getter
			// reports that episode's Id even if _currentEpisodeId differs.
			get { return _currentEpisode != null ? _currentEpisode.Id : _currentEpisodeId; }
			set 
			{ 
				// Each non-null id is passed to AllEpisodeIds.AddIfNotAlreadyPresent before it is
				// stored; null clears the stored id without touching the list.
				if(value != null)
					AllEpisodeIds.AddIfNotAlreadyPresent(value);
				_currentEpisodeId = value; 
			}
		}
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public int CurrentEpisodeIndex
		{
			// List.IndexOf yields -1 when the current id is not in AllEpisodeIds.
			get { return AllEpisodeIds.IndexOf(CurrentEpisodeId); }
		}
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public String LastEpisodeId
		{
			// Reads the final entry of AllEpisodeIds; an empty list makes this index -1 and throws
			// ArgumentOutOfRangeException.
			get { return AllEpisodeIds[AllEpisodeIds.Count-1]; }
		}
		
		public int TutorialIndex;

		private Episode _currentEpisode;

		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public ITask CurrentTask { get; set; }
		/// <summary>
		/// One-based position in the current episode: 4 completed task ids give 5; needs
		/// CurrentEpisode and its Progress to be set.
		/// </summary>
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public int AtTaskInEpisode { get { return CurrentEpisode.Progress.CompletedTasks.Count + 1; } }
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public Scene CurrentScene { get; set; }
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public Dialogue CurrentDialogue { get; set; }
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public Cutscene CurrentCutscene { get; set; }
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public Dictionary<string, GlobalEpisodeProgress> GlobalProgress { get; set; }

		public int TotalScenesPlayed;

		public String BuildVersion;

		public List<int> SessionData;
		public int NumTotalSessions;
		public RateApp RateApp;
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
 		public bool QuitGameplayInCurrentSession; // Not serialized
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public bool CrashedInLast24Hours; // Not serialized
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public bool AskedForRatingInSession; // Not serialized
		
		public List<string> ShownPuzzleTutorials = new List<string>();

		public List<TutorialStep> CompletedTutorialSteps = new List<TutorialStep>();

		public void Reset()
	    {
			Energy = GameConstants.DEFAULT_PLAYER_ENERGY;
			Cash = GameConstants.DEFAULT_PLAYER_CASH;
			RegularHintCharge = GameConstants.DEFAULT_REGULAR_HINT_CHARGES;
			SuperHintCharge = GameConstants.DEFAULT_SUPER_HINT_CHARGES;
	        // The list has to be replaced before CurrentEpisodeId is assigned, because that setter
	        // adds the id to AllEpisodeIds, so the fresh list starts with the first bundled
	        // episode.
	        AllEpisodeIds = new List<string>();
			CurrentEpisodeId = GameConstants.BUNDLED_EPISODES[0];
            ShownPuzzleTutorials = new List<string>();
            GlobalProgress = new Dictionary<string, GlobalEpisodeProgress>();
			TutorialIndex = 0;
			TotalScenesPlayed = 0;
		    NextEnergyRechargeDate = 0; // Something very long ago
            SessionData = new List<int>();
            MaxEnergyModDate = 0;
			RateApp = RateApp.Later;
			// Only when the linked episode is the one Reset just selected is its progress cleared
			// by handing null to SetProgressAndTriggerRelinkOfSubProgresses.
			if(CurrentEpisode != null && _currentEpisodeId == CurrentEpisode.Id)
				CurrentEpisode.SetProgressAndTriggerRelinkOfSubProgresses(null);
	    }

		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]			
		public Episode CurrentEpisode
		{
			get { return _currentEpisode; }
			set
			{
				// The id is set first so the setter registers it in AllEpisodeIds; assigning null
				// clears both the id and the link.
				CurrentEpisodeId = value != null ? value.Id : null;
				_currentEpisode = value;
			}
		}
	}

    
	// Don't change the class name!!! Serialized name = <Namespace>.<Class name>... Namespace might be changed though.
	public class EpisodeProgress
	{
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public const int FORMAT_VERSION = 3;
	
		/// <summary>
		/// Not serialized and must be linked before the badge, DateFinished, IsFinished or
		/// FinishedMastery members are used, since they all read through it.
		/// </summary>
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public GlobalEpisodeProgress GlobalEpisodeProgress;

		public EpisodeProgress()
		{ }

		public EpisodeProgress(string id)
		{
			Id = id;
		}

		public string Id { get; set; }
		
		public int FormatVersion { get; set;}

		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]	
		public int BadgesEarned
		{
			get { return GlobalEpisodeProgress.BadgesEarned; }
			set { GlobalEpisodeProgress.BadgesEarned = value; }
		}
		
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public int BadgesSpent
		{
			get { return GlobalEpisodeProgress.BadgesSpent; }
			set { GlobalEpisodeProgress.BadgesSpent = value; }
		}
		
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public int BadgesToUse
		{
			// Earned minus spent, e.g. 12 earned and 5 spent leave 7.
			get {return BadgesEarned - BadgesSpent;}
		}
		
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public DateTime DateFinished
		{
			get { return GlobalEpisodeProgress.DateFinished;	}
			set {GlobalEpisodeProgress.DateFinished = value;}
		}
		
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public bool IsFinished
		{
			get { return GlobalEpisodeProgress.IsFinished;}
		}
		
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public bool FinishedMastery
		{
			// Met once earned badges reach TotalBadges, which UpdateEpisodeValuesForGlobalProgress
			// sets to the summed scene mastery.
			get { return BadgesEarned >= GlobalEpisodeProgress.TotalBadges;}
		}

		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public float TotalTaskProgress
		{
			// Weighted by task points, not task count: tasks worth 10, 20 and 30 with the first
			// two completed give 30 / 60 = 0.5. Needs Episode to be linked.
			get {
				int completedTaskPoints = 0;
				int totalTaskPoints = 0;
				foreach (ITask task in Episode.Tasks)
				{
					totalTaskPoints += task.Points;
					if (task.Progress.Completed)
						completedTaskPoints += task.Points;
				}
				return (float)completedTaskPoints / (float)totalTaskPoints;
			}
		}

		private Episode _episode;
		
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public Episode Episode { get { return _episode; }}

		/// <summary>
		/// Stores the episode and, only if that episode's Progress is this object, copies the saved
		/// task and scene state onto the episode's live progress objects.
		/// </summary>
		public void SetEpisodeAndRelinkSubProgresses(Episode episode)
		{
			_episode = episode;
			if (_episode != null && _episode.Progress == this)
            {
                Id = _episode.Id;

				// Collected file parts form one pool that is spread over the file-part tasks that
				// are not completed, in task order.
				int remainingFilePartsCollected = episode.Progress.FilePartsCollected;
				foreach(ITask task in _episode.Tasks)
				{
					// A task id found in CompletedTasks is completed without checks; otherwise a
					// saved timer start is restored from StartedTimerTasks, and only then is a
					// remaining file-part task filled from the pool.
					ITaskProgress taskProgress = task.Progress;
					if(CompletedTasks.Contains(task.Id))
					{
						taskProgress.Complete(false);
						// FindFilePartTaskProgress derives Completed from FilePartsCollected, so
						// the count must be set to the full target for the task to read as
						// completed.
						if(task is FindFilePartInSceneTask)
						{
							var filePartTask = (FindFilePartInSceneTask)task;
							filePartTask.Progress.FilePartsCollected = filePartTask.FilePartsToFind;
						}
					}
                    else if (StartedTimerTasks.ContainsKey(task.Id))
                    {
                        ((ITimerTaskProgress)taskProgress).StartDate = StartedTimerTasks[task.Id];
                    }
					else if(task is FindFilePartInSceneTask)
					{
						var filePartTask = (FindFilePartInSceneTask)task;
						// Example: a pool of 5 and open tasks needing 3 and 4 give the first 3 and
						// the second 2; completed tasks do not draw from the pool.
						filePartTask.Progress.FilePartsCollected = Math.Min(filePartTask.FilePartsToFind, remainingFilePartsCollected);
						remainingFilePartsCollected -= Math.Max(0, filePartTask.Progress.FilePartsCollected);
					}
				}

				// Each scene gets the saved entry with its Id; List.Find returns null when none
				// matches, so unsaved scenes get a null Progress.
				var scenes = _episode.FindAllItems<Scene>();
				foreach(var scene in scenes)
					scene.Progress = _sceneProgress.Find(progress => progress.Id == scene.Id);
			}
		}

		public List<string> ChoicesMade = new List<string>();
		public List<string> CompletedTasks = new List<string>();
		/// <summary>
		/// Task ids match regardless of case here, while CompletedTasks uses List.Contains and
		/// therefore exact string comparison.
		/// </summary>
		public Dictionary<String, System.DateTime> StartedTimerTasks = new Dictionary<String, System.DateTime>(System.StringComparer.OrdinalIgnoreCase);
		private List<SceneProgress> _sceneProgress = new List<SceneProgress>();
		public List<SceneProgress> SceneProgress {
			// With an episode linked, the list is rebuilt from the scenes' live Progress on every
			// read, so serialization writes current scene state and items added to the returned
			// list are not kept.
			get {
				if (Episode != null)
				{
					return Episode.FindAllItems<Scene>().Select(scene => scene.Progress).ToList();
				}
				return _sceneProgress;
			}
			set
			{
				_sceneProgress = value;
			}
		}

		public int FilePartsCollected;
		public void Finish(DateTime finishedAt)
		{
			// Only the first finish date is kept; later calls return early once DateFinished is
			// set.
			if (IsFinished) return;
			DateFinished = finishedAt;			
		}		
	}
	
	/// @note Don't change the class name!!! Serialized name = <Namespace>.<Class name>... Namespace might be changed though.
	public class GlobalEpisodeProgress
	{
		/// <summary>
		/// Not serialized, so it has to be assigned after loading.
		/// </summary>
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]	
		public string Id;

		public int PlayableScenes;
		public int BadgesEarned;
		public int BadgesSpent;
		public int TotalBadges;
		public DateTime DateFinished;
		public int FinishedChallenges;
		public bool HasPreorderedNextEpisode;
		
		public GlobalEpisodeProgress()
		{ }
		
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public int BadgesToUse
		{
			get {return BadgesEarned - BadgesSpent;}
		}

		/// <summary>
		/// The default DateTime.MinValue means the episode is not finished; any other date counts
		/// as finished.
		/// </summary>
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public bool IsFinished
		{
			// Don't use DateTime.Year here or it will produce a huge overhead since
			// the player state is parsed here too.
			get {return DateFinished != DateTime.MinValue;}
		}

		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public bool FinishedAllChallenges
		{
			// Three or more finished challenges count as all.
			get { return FinishedChallenges >= 3; }
		}


		/// <summary>
		/// Recomputes TotalBadges as the sum of every scene's MaxPossibleMastery and PlayableScenes
		/// as the count of discovered scenes; every scene's Progress must be non-null.
		/// </summary>
		public static void UpdateEpisodeValuesForGlobalProgress(Episode episode, GlobalEpisodeProgress globalEpisodeProgress)
        {
            int maxMastery = 0;
            int playableScenes = 0;
            var scenes = episode.FindAllItems<Scene>();
            foreach (Scene scene in scenes)
            {
                maxMastery += scene.MaxPossibleMastery;
                if (scene.Progress.Discovered)
                    playableScenes++;
            }
			globalEpisodeProgress.TotalBadges = maxMastery;
			globalEpisodeProgress.PlayableScenes = playableScenes;
		}
	}
	
	// Don't change the class name!!! Serialized name = <Namespace>.<Class name>... Namespace might be changed though.
	public class SceneProgress
	{
		public SceneProgress () {}

		/// <summary>
		/// Links the scene, copies its Id and starts MasteryLock at the default through the checked
		/// setter.
		/// </summary>
		public SceneProgress (Scene scene)
		{
			Scene = scene;
			Id = Scene.Id;
			MasteryLock = HOConstants.DEFAULT_MASTERY_LOCK;
			// A scene starts discovered when an open task of its episode targets it and that
			// task's RequiredTasks passes IsNullOrEmptyList.
			if (scene.Episode.OpenTasks.Any(task => task.Item==scene && task.RequiredTasks.IsNullOrEmptyList()))
				Discovered = true;
		}

		public string Id { get; set; }

		public int Highscore = 0;
	   
		private int _totalScore;

		// Can only increase:
		public int TotalScore
		{
			get { return _totalScore; }
			// The score never drops and is capped by MaxPossibleScore: at 500, assigning 300 keeps
			// 500, and with a cap of 1201 assigning 2000 stores 1201.
			set { _totalScore = UnityEngine.Mathf.Max(_totalScore, UnityEngine.Mathf.Min(value, MaxPossibleScore)); }
		}
		private int _masteryLock = -1;
		public int MasteryLock
		{
			get { return _masteryLock; }
			set
			{
				// Both rules are checked by Check.Require: the lock may not go down and must be at
				// least 1.
				Check.Require(value >= _masteryLock, "Trying to set to a lower MasteryLock." );
				Check.Require(value >= 1, "Trying to set to a MasteryLock < 1");
				_masteryLock = UnityEngine.Mathf.Clamp(_masteryLock, value, HOConstants.MAX_MASTERY_LOCK);
			}
		}

		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing) )] 
		public int CalculatedMastery
		{
			get
			{
				// Returns the first requirement index the score has not reached: requirements 100,
				// 300, 600 and score 350 give 2; a score past all of them gives
				// MaxPossibleMastery.
				for(int i = 0; i < Scene.MasteryScoreRequirements.Length && i <= Scene.MaxPossibleMastery; i++)
				{
					if(TotalScore < Scene.MasteryScoreRequirements[i])
						return i;
				}
				return Scene.MaxPossibleMastery;
			}
		}
		
		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing) )] 
		public bool Completed
		{
			// Uses the stored Mastery field, not CalculatedMastery.
			get{return Mastery >= Scene.MaxPossibleMastery;}
		}

		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing) )] 
		public int MaxPossibleScore
		{
			get
			{
				// With no Scene linked, as after deserialization since Scene is not serialized,
				// the cap is int.MaxValue and TotalScore is not clipped.
				if (Scene == null)
					return int.MaxValue;
				if (MasteryLock < 2)
					return 0;
				
				// Lock 3 with requirements 100, 300, 600 uses index 1 and returns 301; lock 10 is
				// limited to the last index and returns 601.
				int masteryIndex = System.Math.Min(MasteryLock - 2, Scene.MasteryScoreRequirements.Length - 1);
				return Scene.MasteryScoreRequirements[masteryIndex] + 1;
			}
		}
		
		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing) )] 
		public bool MaxPossibleScoreReached
		{
			// True only when TotalScore equals the current cap exactly.
			get{return MaxPossibleScore == TotalScore;}
		}

		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]	
		public Scene Scene {get; set;}

		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]	
		public float ProgressToNextMastery
		{
			get
			{
				if (Completed)
					return 1f;		
				// Span of the current mastery level: Mastery 1, requirements 100, 300, 600 and
				// score 250 give step 200, 50 points left and 0.75.
				var step = Scene.MasteryScoreRequirements[Mastery] - (Mastery > 0 ? Scene.MasteryScoreRequirements[Mastery - 1] : 0);
				return 1f - PointsToNextMastery / step;
			}
		}
		
		[JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]	
		public float PointsToNextMastery
		{
			get {
				if (Completed)
					return 0f;		
				// Points still missing for the requirement at index Mastery; 0 once the scene is
				// completed.
				return Scene.MasteryScoreRequirements[Mastery] - TotalScore;
			}
		}

		public int NumCluesFound;

		public bool Discovered = false;

		public bool Expanded;

		public int Mastery = 0;
		
		public bool Disabled = false;
	}
	
	public class FindFilePartTaskProgress : TaskProgress<FindFilePartInSceneTask>
	{
		public FindFilePartTaskProgress() {}
		
		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing) )]		
		public override bool Completed 
		{ 
			// Completion comes only from the collected count; the empty setter makes Complete and
			// Reset's assignment have no effect on it.
			get{return FilePartsCollected >= Task.FilePartsToFind;}
			set{}
		}

		public int FilePartsCollected;

		public override void Reset()
		{
			base.Reset ();
			FilePartsCollected = 0;
		}
	}
	
	public class MasterSceneTaskProgress : TaskProgress<MasterSceneTask>
	{
		public MasterSceneTaskProgress() {}
		
		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing) )] 
		public override bool Completed { get { return Task.Episode.Progress.FinishedMastery; } }
		
		public override void Reset()
		{
			base.Reset();
		}
	}

	public class TaskProgress<T> : IdBased, ITaskProgress
		where T : ITask
	{
		public TaskProgress() { }

		private T _task;

		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		ITask ITaskProgress.Task 
		{
			// The explicit interface member casts to T, so assigning a task of another type throws
			// InvalidCastException.
			get { return (ITask)Task; }
			set { Task = (T)value;	}
		}

		public string Id {get; set;}

		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public T Task
		{
			get { return _task; }

			set
			{
				_task = value;
				// Setting a task also overwrites Id with that task's Id, read from the new value.
				Id = Task.Id;
			}
		}

		public virtual bool Completed { get; set; }

		/// <summary>
		/// helper flag.. can it be Completed?
		/// </summary>
		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public virtual bool CanBeCompleted
		{
			get { return !Completed; }
		}

		public virtual void Start(){}

		/// <summary>
		/// If check is false, also due requirements are ignored. This should only be done to link episode state and progress.
		/// </summary>
		/// <param name="check">If set to <c>true</c> check.</param>
		public void Complete(bool check = true)
		{
			// With check true, CanBeCompleted is enforced through Check.Require; relinking passes
			// false to restore saved completion.
			if(check)
				Check.Require(CanBeCompleted);
			Completed = true;
		}

		public virtual void Reset()
		{
			Completed = false;
		}
	}

	public class TimerTaskProgress<T> : TaskProgress<T>, ITimerTaskProgress 
		where T : ITimedTask
	{
		private ITimeService _timeService;

		public TimerTaskProgress() { }

		public DateTime StartDate
		{
			get;
			set;
		}

		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public DateTime CompleteDate
		{
			// Start plus the task period, or, before a start, the current time plus the period;
			// LinkTimeService must have been called first.
			get { return StartDate != DateTime.MinValue
						? StartDate.AddMinutes(Task.TimerPeriodInMinutes)
							: _timeService.CurrentTime.AddMinutes(Task.TimerPeriodInMinutes); }
		}

		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public TimeSpan TimeSpanTillCompletion
		{
			// Before a start the full period is reported; after it the result turns negative once
			// the completion date has passed.
			get { return StartDate != DateTime.MinValue ? System.TimeSpan.FromSeconds((CompleteDate - _timeService.CurrentTime).TotalSeconds) : 
				System.TimeSpan.FromMinutes(Task.TimerPeriodInMinutes); }
		}

        [JsonIgnore(IgnoreWhen = (JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public override bool CanBeCompleted
        {
            // Needs a start, no earlier completion and an elapsed timer: started at 10:00 with 30
            // minutes, it can be completed from 10:30.
            get { return StartDate != DateTime.MinValue && base.CanBeCompleted && TimeSpanTillCompletion.TotalSeconds <= 0; }
		}

		public override void Start ()
       	{
        	// Starting twice is rejected by Check.Require; DateTime.MinValue is the not-started
        	// marker.
        	Check.Require(!Started);
			StartDate = _timeService.CurrentTime;
		}

		/// <summary>
		/// Started means a start date is set and the task is not yet completed.
		/// </summary>
		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public bool Started { get { return StartDate != DateTime.MinValue && !Completed; } }

		public void CompleteTimeNow()
		{
			// A start one minute after DateTime.MinValue counts as started and lies so far back
			// that the remaining time is negative, so CanBeCompleted becomes true.
			StartDate = DateTime.MinValue.AddMinutes(1);
		}

		public override void Reset()
		{
			base.Reset();
			// Clearing StartDate back to MinValue returns the timer to not started.
			StartDate = DateTime.MinValue;
		}

		public void LinkTimeService(ITimeService timeService)
		{
			// The time service is only set here, and Start, CompleteDate and
			// TimeSpanTillCompletion read it.
			_timeService = timeService;
		}
	}

	/// <summary>
	/// Waits for timer task to finish.. notices when it is started and shows wait bar accordingly
	/// </summary>
	public class WaitForTimerStartTaskProgress : TaskProgress<WaitForTimerStartTask>
	{
		public WaitForTimerStartTaskProgress (){}
		
		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public ITimedTask TimerTask {get {return Task.TimerTask; }}
		
		[JsonIgnore(IgnoreWhen=(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing))]
		public override bool Completed {
			// Completes as soon as the linked timer task's progress is started or completed.
			get {return TimerTask.Progress.Started || TimerTask.Progress.Completed;}
		}
	}
}
