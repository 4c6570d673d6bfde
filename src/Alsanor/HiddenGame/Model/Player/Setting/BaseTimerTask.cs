/*
 * Adds timer settings, with a default period of two minutes, to tasks whose progress is a
 * TimerTaskProgress, and makes the button label and journal hint depend on whether the timer has
 * started and can complete.
 */
using LitJson;

using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
	public abstract class BaseTimerTask<T, K> : BaseTask<TimerTaskProgress<T>, K>, ITimedTask
		where T : ITimedTask
		where K : IItem
	{
		private const string FORMAT_WITH_DAY = "{0}:{1:00}:{2:00}:{3:00}";
		private const string FORMAT_WITHOUT_DAY = "{0:00}:{1:00}:{2:00}";
		private const string COMPLETE_SUFFIX = ".Complete";
		private const string INCOMPLETE_SUFFIX = ".Incomplete";
		private int _overwriteSkipTimerCost;
		private float _timerPeriodInMinutes = 2;
		protected BaseTimerTask()
		{
		}

		#region implemented abstract members of BaseTask

		ITimerTaskProgress ITimedTask.Progress
		{
			get
			{
				return Progress;
			}
			set
			{
				Progress = (TimerTaskProgress<T>)value;
			}
		}

		public override bool SkipCompleteView { get; set; }
		public float TimerPeriodInMinutes
		{
			get { return _timerPeriodInMinutes; }
			set { _timerPeriodInMinutes = value; }
		}

		public int OverwriteSkipTimerCost
		{
			get { return _overwriteSkipTimerCost; }
			set { _overwriteSkipTimerCost = value; }
		}

		[JsonIgnore]
		public override string ButtonKey
		{
			get
			{
				string locaKey = base.ButtonKey;
				// Before start the base key is used; after start ".Complete" is appended when
				// finishing is possible, otherwise ".Incomplete".
				if (Progress.Started)
				{
					locaKey += Progress.CanBeCompleted ? COMPLETE_SUFFIX : INCOMPLETE_SUFFIX;
				}
				return locaKey;
			}
		}

		public override bool ShowHintInJournal
		{
			get
			{
				// Once the timer has started, the hint stays visible only while the task can be
				// completed.
				return base.ShowHintInJournal && (!Progress.Started || Progress.CanBeCompleted);
			}
		}

		#endregion
	}
}
