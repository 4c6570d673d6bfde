/*
 * Configures the dependency-injection context for the challenge-completed scene. It reports its
 * main view, turns off fade-in and fade-out, and binds ChallengeCompletedView to
 * ChallengeCompletedMediator so that mediator is attached to the view. Its command, model, service
 * and signal steps add nothing.
 */
using strange.extensions.context.api;

namespace Alsanor.HiddenGame.Setup
{
	using UnityEngine;
	using Alsanor.HiddenGame.Model;
	using Alsanor.HiddenGame.Model.Player;
	using Alsanor.HiddenGame.Service;
    using Alsanor.HiddenGame.Views.ChallengeCompleted;

    public class ChallengeCompletedContext : HiddenBaseContext
    {
		public ChallengeCompletedContext()
		{

		}

		/// <summary>
		/// Passes the view and autoStartup through to HiddenBaseContext; this class adds no setup
		/// of its own.
		/// </summary>
		public ChallengeCompletedContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup)
		{

		}

		#region Setup Terrain
		public override Model.UI.MainView MainView
		{
			get { return Model.UI.MainView.ChallengeCompletedScene; }
		}

		public override bool FadeInOnStart
		{
			get { return false; }
		}

		public override bool FadeOutOnExit
		{
			get { return false; }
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
			mediationBinder.Bind<ChallengeCompletedView>().To<ChallengeCompletedMediator>();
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
