/*
 * Configures the episode gate scene, which fades in on start and out on exit. Two tutorial signals
 * map to the free gift command and the tutorial UI command, and the gate and tutorial views get
 * mediators. Unlike the end-round scene, the tutorial checks here are bound unconditionally. Each
 * context start runs a chain of three checks, and each exit runs a check followed by the
 * skip-tutorial completion trigger.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Controller.Audio;
using Alsanor.HiddenGame.Controller.Tutorial;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Views.EpisodeGate;
using Alsanor.HiddenGame.Views.Tutorial;
using UnityEngine;

namespace Alsanor.HiddenGame.Setup
{
	public class EpisodeGateSceneContext : HiddenBaseContext
	{
		public EpisodeGateSceneContext() {}
		public EpisodeGateSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public override MainView MainView { get { return MainView.EpisodeGateScene; } }
		public override bool FadeInOnStart { get { return true; } }
		public override bool FadeOutOnExit { get { return true; } }

		protected override void BootstrapCommands()
		{
			commandBinder.Bind<DoEpisodeGateFreeGiftTutorialSignal>().To<ShowFreeGiftEpisodeGateCommand>();
			commandBinder.Bind<DoEpisodeGateSkipTutorialSignal>().To<ShowTutorialUICommand>();
		}

		protected override void BootstrapModels()
		{
		}

		protected override void BootstrapViews()
		{
			mediationBinder.Bind<EpisodeGateSceneView>().To<EpisodeGateSceneMediator>();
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

			// Open Free Gift after EG context start
			commandBinder.Bind<ContextStartedSignal>()
				.To<CheckEpisodeGateContextCommand>()
				.To<CheckEpisodeGateFreeGiftTutorialCommand>()
				.To<CheckEpisodeGateSkipTutorialCommand>()
				.InSequence();
			// InSequence runs the context check first, so the completion trigger comes only after
			// it; the same check command also heads the start chain.
			commandBinder.Bind<ContextExitedSignal>()
				.To<CheckEpisodeGateContextCommand>()
				.To<TriggerEpisodeGateSkipTutorialCompletedCommand>()
				.InSequence();

		}
	}
}
