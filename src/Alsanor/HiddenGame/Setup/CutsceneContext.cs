/*
 * Configures the dependency-injection context for the cutscene scene. It reports the Cutscene main
 * view, fades in on start and out on exit, and binds CutsceneView to CutsceneMediator. Its
 * command, model, service and signal steps add nothing.
 */
using strange.extensions.context.api;

namespace Alsanor.HiddenGame.Setup
{
	using UnityEngine;
	using Alsanor.HiddenGame.Controller;
	using Alsanor.HiddenGame.Model;
	using Alsanor.HiddenGame.Model.Player;
    using Alsanor.HiddenGame.Service;
	using Alsanor.HiddenGame.Views;

    public class CutsceneContext : HiddenBaseContext
	{
		public CutsceneContext()
		{

		}

		public CutsceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup)
		{

		}

		#region Setup Terrain
		public override Model.UI.MainView MainView
		{
			get { return Model.UI.MainView.Cutscene; }
		}

		/// <summary>
		/// Both fades are on here, unlike the challenge-completed context, which turns them off.
		/// </summary>
		public override bool FadeInOnStart
		{
			get { return true; }
		}

		public override bool FadeOutOnExit
		{
			get { return true; }
		}
		#endregion

		#region Bootstrap Commands
		protected override void BootstrapCommands()
		{
		}
		#endregion

		#region Bootstrap Models
		protected override void BootstrapModels()
		{            
		}
		#endregion

		#region Bootstrap Views
		protected override void BootstrapViews()
		{
			mediationBinder.Bind<CutsceneView>().To<CutsceneMediator>();
		}
		#endregion

		#region Bootstrap Services
		protected override void BootstrapServices()
		{
		}
		#endregion

		#region Bootstrap Signals
		protected override void BootstrapSignals()
		{
		}
		#endregion
	}
}
