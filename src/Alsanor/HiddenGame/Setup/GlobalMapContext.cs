/*
 * Configures the global map scene, which fades in on start and out on exit, and gives the map view
 * its mediator.
 */
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Controller.Audio;
using Alsanor.HiddenGame.Controller.GlobalMap;
using UnityEngine;
using Alsanor.HiddenGame.Views.GlobalMap;
using Alsanor.HiddenGame.Views.Tutorial;

namespace Alsanor.HiddenGame.Setup
{
	public class GlobalMapContext : HiddenBaseContext
	{
		public GlobalMapContext() {}
		public GlobalMapContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }
		
		public override MainView MainView { get { return MainView.GlobalMapScene; } }
		public override bool FadeInOnStart { get { return true; } }
		public override bool FadeOutOnExit { get { return true; } }

		protected override void BootstrapCommands()
		{
			// Once() drops this binding after its first dispatch, so GlobalMapStartCommand runs a
			// single time per context even if StartSignal fires again.
			commandBinder.Bind<StartSignal>().To<GlobalMapStartCommand>().Once();
		}

		protected override void BootstrapModels()
		{
		}

		protected override void BootstrapViews()
		{
			mediationBinder.Bind<GlobalMapView>().To<GlobalMapMediator>();
		}

		protected override void BootstrapServices()
		{
		}

		protected override void BootstrapSignals()
		{
		}
	}
}
