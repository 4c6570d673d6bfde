/*
 * Configures the free gift scene with no fades and one mediator for its view. Its only command
 * binding fires on context exit. The free gift context check runs first, and the trigger marking
 * the episode gate free gift tutorial completed follows it in sequence.
 */
using UnityEngine;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Controller.Tutorial;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Views;

namespace Alsanor.HiddenGame.Setup
{
	public class FreeGiftSceneContext : HiddenBaseContext
	{
		public FreeGiftSceneContext() {}
		public FreeGiftSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }
		public override MainView MainView { get { return MainView.FreeGiftScene; } }
		public override bool FadeInOnStart { get { return false; } }
		public override bool FadeOutOnExit { get { return false;} }

		protected override void BootstrapCommands()
		{
			commandBinder.Bind<ContextExitedSignal>()
				.To<CheckFreeGiftContextCommand>()
				.To<TriggerEpisodeGateFreeGiftTutorialCompletedCommand>()
				.InSequence();
		}

		protected override void BootstrapModels()
		{
		}

		protected override void BootstrapViews()
		{
			mediationBinder.Bind<FreeGiftView>().To<FreeGiftMediator>();
		}

		protected override void BootstrapServices()
		{
		}

		protected override void BootstrapSignals()
		{
		}
	}
}
