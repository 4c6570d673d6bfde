/*
 * Once an episode is finished, adds one follow-up task to it with the alice icon. It adds
 * GoToLatestEpisodeTask when the next episode has been started, and ShowEpisodeGateTask otherwise.
 * Episode and IsFinished are virtual, so a subclass can apply the same logic to another episode.
 */
using System;
using System.Linq;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Controller.Challenges
{
	public class AddPostStoryTasksCommand : Command
	{
		[Inject]
		public Player Player { get; set; }

		[Inject]
		public IEpisodeManager EpisodeManager { get; set; }

		[Inject]
		public ChallengeConfigManager ChallengeConfigManager { get; set; }

		protected virtual Episode Episode
		{
			get
			{
				return Player.CurrentEpisode;
			}
		}

		protected virtual bool IsFinished
		{
			get
			{
				return Player.CurrentEpisode.Progress.IsFinished;
			}
		}

		public override void Execute()
		{
			if(IsFinished)
			{
				if(EpisodeManager.NextEpisodeWasStarted(Episode.Id))
				{
					// The task id is the type's name.
					CreateTask<GoToLatestEpisodeTask>(typeof(GoToLatestEpisodeTask).Name, "alice", null);
				}
				else
				{
					CreateTask<ShowEpisodeGateTask>(typeof(ShowEpisodeGateTask).Name, "alice", null);
				}
			}
		}

		private void SetupFirstFilePartsTask(FindFilePartInSceneTask task)
		{
			// File parts are looked up by the episode's index, not its id.
			task.FilePartsToFind = ChallengeConfigManager.GetFirstChallengeFileParts(EpisodeManager.GetEpisodeIndex(Episode.Id));
		}

		private void SetupSecondFilePartsTask(FindFilePartInSceneTask task)
		{
			task.FilePartsToFind = ChallengeConfigManager.GetSecondChallengeFileParts(EpisodeManager.GetEpisodeIndex(Episode.Id));
		}

		private ITask CreateTask<T>(string taskId, string spriteId, Action<T> additionalSetup = null) where T : ITask, new()
		{
			// The episode creates and adds the task; the icon and the optional setup are applied
			// to the added instance.
			T t = Episode.CreateAndAddTask<T>(taskId);
			t.Icon = new Icon { Id = spriteId };
			if(additionalSetup != null)
				additionalSetup(t);
			return t;
		}

		private Scene GetScene()
		{
			// Returns the first Scene item in the episode, or null when there is none.
			return Episode.FindAllItems<Scene>().FirstOrDefault();
		}
	}
}
