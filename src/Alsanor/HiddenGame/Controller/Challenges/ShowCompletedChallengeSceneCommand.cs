/*
 * Loads the challenge-completed view additively through the base loader command, but only while
 * ShowScene is true. It is true in this class, and a subclass can override it to skip the load
 * entirely.
 */
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller.Challenges
{
	public class ShowCompletedChallengeSceneCommand : LoadAndRetainUntilContextExitedCommand
	{
		protected override MainView MainView
		{
			get
			{
				return MainView.ChallengeCompletedScene;
			}
		}

		protected override bool LoadAdditively
		{
			get
			{
				return true;
			}
		}

		protected virtual bool ShowScene
		{
			get
			{
				return true;
			}
		}

		public override void Execute()
		{
			if(ShowScene)
			{
				base.Execute();
			}
		}
	}
}
