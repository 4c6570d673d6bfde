/*
 * Scene task holding a gate State, one of four EpisodeGateState values, and a TimeLeft span; its
 * CompleteId is its Id as text and it never counts as a story task.
 */
using System;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Model.Player.Setting {
	public class ShowEpisodeGateTask : BaseTask<TaskProgress<ShowEpisodeGateTask>, Scene> {
		public enum EpisodeGateState {
			CanPreorder,
			HasPreordered,
			CanPlay,
			CanPay
		}

		public ShowEpisodeGateTask() {
		}

		public override string CompleteId {
			get { return string.Format("{0}", Id); }
		}

		public EpisodeGateState State {
			get;
			set;
		}

		public TimeSpan TimeLeft {
			get;
			set;
		}

		public override bool IsStoryTask {
			get { return false; }
		}
	}
}
