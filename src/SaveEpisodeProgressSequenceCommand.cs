/*
 * Persists episode progress. The two concrete commands differ only in where the progress comes
 * from: the player's current episode, or a value injected with the signal. The shared Execute
 * copies live task state into the saved fields, then starts asynchronous saves of the episode
 * progress and the player's global progress. It dispatches the updated signal at once, without
 * waiting for either save. The start time is kept so the completion handlers can log how long each
 * save took.
 */
using System.Linq;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Util;
using strange.extensions.command.impl;

using Alsanor.Threadsafe;

using System;
using Alsanor.HiddenGame.Controller;

public class SaveEpisodeProgressSequenceCommand : SaveEpisodeProgressCommand
{
	/// <summary>
	/// Always saves whatever episode the player is currently in.
	/// </summary>
	public override EpisodeProgress EpisodeProgress { get { return this.Player.CurrentEpisode.Progress;}}
}

public class SaveEpisodeProgressSignalCommand : SaveEpisodeProgressCommand
{
	[Inject]
	public EpisodeProgress InjectedFromSignalEpisodeProgress {private get; set;}

	/// <summary>
	/// Saves the progress instance delivered with the signal, which need not be the current
	/// episode's.
	/// </summary>
	public override EpisodeProgress EpisodeProgress { get { return InjectedFromSignalEpisodeProgress;}}
}

public abstract class SaveEpisodeProgressCommand : Command
{
    DateTime _time;
	[Inject]
	public Player Player { get; set; }
	[Inject]
	public IStorageService StorageService { set; get; }
	[Inject]
	public EpisodeProgressUpdatedSignal EpisodeProgressUpdatedSignal { set; get; }

	public abstract EpisodeProgress EpisodeProgress { get;  }

	public override void Execute()
	{
		var progress = this.EpisodeProgress;

        //Assign values of volatile progress members to non-volatile saved member
        progress.CompletedTasks = progress.Episode.Tasks.Where(t => t.Progress.Completed).Select(t => t.Id).ToList();
        // Only timer tasks that have started are stored, keyed by task id with their start date;
        // ToDictionary throws if two tasks share an id.
        progress.StartedTimerTasks = progress.Episode.Tasks.Where(t => t.Progress is ITimerTaskProgress && ((ITimerTaskProgress)t.Progress).Started).ToDictionary(t => t.Id, t => ((ITimerTaskProgress)t.Progress).StartDate);
		// Adds up collected file parts across the find-file-part tasks: two tasks holding 2 and 3
		// parts give 5, and no such tasks give 0.
		progress.FilePartsCollected = (progress.Episode.Tasks.Where(t => t.Progress is FindFilePartTaskProgress).Select(t => ((FindFilePartTaskProgress)t.Progress).FilePartsCollected)).Sum();
        progress.FormatVersion = EpisodeProgress.FORMAT_VERSION;

        // Taken before both saves start, so each handler measures from the same moment.
        _time = Time.UtcNow();
		StorageService.SaveEpisodeProgressAsync(progress).OnFulfilled += EpisodeProgressSaved;
		StorageService.SaveGlobalProgressAsync(Player.GlobalProgress).OnFulfilled += GlobalProgressSaved;
        EpisodeProgressUpdatedSignal.Dispatch(progress);
	}

    /// <summary>
    /// Logs seconds since startup, seconds elapsed since the saves started, and the saved progress
    /// id.
    /// </summary>
    private void EpisodeProgressSaved(bool result)
    {
        AlsanorDebug.LogWarning(new object[] { TimeHelper.SecondsSinceStartup, Time.UtcNow().Subtract(_time).TotalSeconds, EpisodeProgress.Id });
    }
    private void GlobalProgressSaved(bool result)
    {
        AlsanorDebug.LogWarning(new object[] { TimeHelper.SecondsSinceStartup, Time.UtcNow().Subtract(_time).TotalSeconds });
    }
}
