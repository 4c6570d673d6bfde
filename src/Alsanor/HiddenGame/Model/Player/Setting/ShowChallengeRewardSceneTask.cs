/*
 * Scene task whose CompleteId is its Id as text, kept out of JSON in both directions, and which
 * never counts as a story task.
 */
using Alsanor.HiddenGame.Model.Player.Progress;
using LitJson;

namespace Alsanor.HiddenGame.Model.Player.Setting {
	public class ShowChallengeRewardSceneTask : BaseTask<TaskProgress<ShowChallengeRewardSceneTask>, Scene> {

		public ShowChallengeRewardSceneTask() {
		}

		[JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
		public override string CompleteId {
			get { return string.Format("{0}", Id); }
		}

		public override bool IsStoryTask {
			get { return false; }
		}
	}
}
