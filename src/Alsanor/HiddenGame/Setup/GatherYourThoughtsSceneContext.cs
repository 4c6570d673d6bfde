/*
 * Configures the Gather Your Thoughts scene, which fades in on start and out on exit. Dispatching
 * the follow-up task selection signal runs its matching selection command, and the scene view gets
 * its mediator. No models, services or extra signals are registered by this class.
 */
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Controller.Audio;
using Alsanor.HiddenGame.Controller.Task;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service.HiddenObject;
using Alsanor.HiddenGame.Views.GatherYourThoughts;
using UnityEngine;

namespace Alsanor.HiddenGame.Setup
{
	public class GatherYourThoughtsSceneContext : HiddenBaseContext
	{
		public GatherYourThoughtsSceneContext() {}
		public GatherYourThoughtsSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public override MainView MainView { get { return MainView.GatherYourThoughtsScene; } }
		public override bool FadeInOnStart { get { return true; } }
		public override bool FadeOutOnExit { get { return true; } }

		protected override void BootstrapCommands()
		{
			commandBinder.Bind<SelectGatherYourThoughtsFollowUpTaskSignal>()
				.To<SelectGatherYourThoughtsFollowUpTaskCommand>();
		}

		protected override void BootstrapModels()
		{
		}

		protected override void BootstrapViews()
		{
			mediationBinder.Bind<GatherYourThoughtsView>().To<GatherYourThoughtsMediator>();
		}

		protected override void BootstrapServices()
		{
		}

		protected override void BootstrapSignals()
		{
		}
	}
}
