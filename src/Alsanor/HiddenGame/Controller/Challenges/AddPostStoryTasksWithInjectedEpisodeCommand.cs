/*
 * Runs the post-story task logic on an injected episode. The episode counts as finished only when
 * global progress holds an entry for it marked finished; a missing entry counts as unfinished.
 */
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.Challenges
{
	public class AddPostStoryTasksWithInjectedEpisodeCommand : AddPostStoryTasksCommand
	{
		[Inject]
		public Episode InjectedEpisode { get; set; }

		protected override Episode Episode
		{
			get
			{
				return InjectedEpisode;
			}
		}

		protected override bool IsFinished
		{
			get
			{
				return Player.GlobalProgress.ContainsKey(Episode.Id) && Player.GlobalProgress[Episode.Id].IsFinished;
			}
		}
	}
}
