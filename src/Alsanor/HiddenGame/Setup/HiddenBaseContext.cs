using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Model.UI;
using strange.extensions.command.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace Alsanor.HiddenGame.Setup
{
	/// <summary>
	/// Base of every scene's context. Each scene names its MainView and binds its own commands,
	/// models, views, services and signals in the Bootstrap hooks; the base adds the local
	/// StartSignal and ExitSignal, and on start pushes the scene onto the UIFlowModel's stack and
	/// dispatches StartSignal, whose sequence ends with TriggerContextStartedCommand.
	/// </summary>
	public abstract class HiddenBaseContext : MVCSContext
	{
		public HiddenBaseContext() {}
		public HiddenBaseContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public abstract MainView MainView { get; }
		public abstract bool FadeInOnStart { get; }
		public abstract bool FadeOutOnExit { get; }

		/// <summary>
		/// The GameObject of this context's view.
		/// </summary>
		public GameObject ContextViewGO
		{
			get { return (GameObject)contextView; }
		}

		/// <summary>
		/// Order: signals, services, models, commands, tutorial commands (they need the commands
		/// bound already), views; then the local StartSignal and ExitSignal bindings.
		/// </summary>
		protected override void mapBindings()
		{
			base.mapBindings();

			// Local to each context: CloseCurrentMainViewCommand asks a context's own binder for
			// its ExitSignal.
			injectionBinder.Bind<StartSignal>().ToSingleton();
			injectionBinder.Bind<ExitSignal>().ToSingleton();

			BootstrapSignals();
			BootstrapServices();
			BootstrapModels();
			BootstrapCommands();
			BooststrapTutorialCommands();
			BootstrapViews();

			GetOrCreateCommandBinding<StartSignal>().To<TriggerContextStartedCommand>().InSequence();
			commandBinder.Bind<ExitSignal>().To<TriggerContextExitedCommand>();
		}

		/// <summary>
		/// Pushes this scene onto the view stack, then starts its StartSignal sequence.
		/// </summary>
		public override void Launch()
		{
			base.Launch();
			injectionBinder.GetInstance<UIFlowModel>().CurrentMainView = new MainViewVO(this);
			injectionBinder.GetInstance<StartSignal>().Dispatch();
		}

		/// <summary>
		/// The command binding of a signal: the one the subclass made, or a new one.
		/// </summary>
		public ICommandBinding GetOrCreateCommandBinding<TSignal>()
		{
			return commandBinder.GetBinding<TSignal>() ?? commandBinder.Bind<TSignal>();
		}

		protected abstract void BootstrapCommands();
		protected abstract void BootstrapModels();
		protected abstract void BootstrapViews();
		protected abstract void BootstrapServices();
		protected abstract void BootstrapSignals();

		/// <summary>
		/// Commands bound only while the tutorial needs them; runs after BootstrapCommands.
		/// </summary>
		protected virtual void BooststrapTutorialCommands()
		{
		}
	}
}
