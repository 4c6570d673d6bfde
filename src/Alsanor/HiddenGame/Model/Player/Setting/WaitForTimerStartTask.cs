/*
 * Links to a timed task of the same episode by id, resolving the id to the task object whenever an
 * episode is present; it never reports that it can start.
 */
using System.Linq;
using LitJson;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Model.Player.Setting {
	public class WaitForTimerStartTask : BaseTask<WaitForTimerStartTaskProgress, IItem> {
		string _timerTaskId;

		public WaitForTimerStartTask() {
		}

		[JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
		public override Episode Episode {
			get { 
				return base.Episode;
			}
			set {
				base.Episode = value;
				// Feeding the stored id back through the setter resolves an id that was set before
				// the episode was.
				TimerTaskId = TimerTaskId;
			}
		}

		[JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
		public ITimedTask TimerTask { get; set; }

		public string TimerTaskId {
			get { return TimerTask != null ? TimerTask.Id : _timerTaskId; }
			set {
				if (Episode != null) {
					// First throws if no task in the episode matches, and the as cast leaves
					// TimerTask null when the match is not an ITimedTask.
					TimerTask = string.IsNullOrEmpty(value)
                        ? null
                        : Episode.Tasks.Where(t => t.Id.EqualsIgnoreCase(value)).First() as ITimedTask;
				}

				_timerTaskId = value;
			}
		}

		public override bool PossibleToStart {
			get { return false; }
		}
	}
}
