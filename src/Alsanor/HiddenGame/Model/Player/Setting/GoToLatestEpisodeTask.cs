/*
 * A non-story task whose complete id is its bare id, so its keys and ToString need no episode.
 */
using LitJson;

using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
	public class GoToLatestEpisodeTask : BaseTask<TaskProgress<GoToLatestEpisodeTask>, Icon>
	{
		public GoToLatestEpisodeTask()
		{
		}

		[JsonIgnore]
		public override string CompleteId
		{
			get
			{
				return string.Format("{0}", Id);
			}
		}

		public override bool IsStoryTask
		{
			get
			{
				return false;
			}
		}
	}
}
