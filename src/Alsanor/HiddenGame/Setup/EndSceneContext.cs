/*
 * Configures the end-round scene. It maps the end-round and tutorial views to their mediators and
 * binds the end-round tutorial signal to the tutorial UI command. Only while the current tutorial
 * step is EndRound does it also run two check commands, in order, once the context starts. No
 * models, services or extra signals are added here.
 */
using UnityEngine;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Controller.Tutorial;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.EndScene;
using Alsanor.HiddenGame.Views.GlobalMap;
using Alsanor.HiddenGame.Views.Tutorial;

namespace Alsanor.HiddenGame.Setup
{
	using Model.UI;

	public class EndSceneContext : HiddenBaseContext
	{
		public EndSceneContext() {}
		public EndSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }
		
		public override MainView MainView { get { return MainView.EndRoundScene; } }
		public override bool FadeInOnStart { get { return false; } }
		public override bool FadeOutOnExit { get { return false; } }

		protected override void BootstrapCommands()
		{
			commandBinder.Bind<DoEndRoundTutorialSignal>().To<ShowTutorialUICommand>();
		}

		protected override void BootstrapModels()
		{
		}

		protected override void BootstrapViews()
		{
			mediationBinder.Bind<EndRoundView>().To<EndRoundMediator>();
			mediationBinder.Bind<TutorialView>().To<TutorialMediator>();
		}

		protected override void BootstrapServices()
		{
		}

		protected override void BootstrapSignals()
		{
		}

		protected override void BooststrapTutorialCommands()
		{
			TutorialConfigManager tutorialConfigManager = injectionBinder.GetInstance<TutorialConfigManager>();

			// The step is read once while bootstrapping, so a context built at any other step
			// never gets these ContextStartedSignal commands.
			if (tutorialConfigManager.CurrentTutorial == TutorialStep.EndRound)
			{
				commandBinder.Bind<ContextStartedSignal>()
					.To<CheckEndRoundContextCommand>()
					.To<CheckEndRoundTutorialCommand>()
					.InSequence();
			}
		}
	}
}
