/*
 * Configures the dependency-injection context for the dialogue scene, with fade-in and fade-out
 * on. Dispatching StartSignal runs InitDialogueCommand, and dispatching AddDialogueChoiceSignal
 * runs AddDialogueChoiceCommand. DialogueSceneView gets DialogueSceneMediator, and
 * SetupDialogueViewSignal is bound as one shared instance.
 */
using strange.extensions.context.api;

namespace Alsanor.HiddenGame.Setup
{
	using UnityEngine;
	using Alsanor.HiddenGame.Controller;
	using Alsanor.HiddenGame.Controller.Dialogues;
	using Alsanor.HiddenGame.Model;
	using Alsanor.HiddenGame.Model.Player;
	using Alsanor.HiddenGame.Service;
	using Alsanor.HiddenGame.Views.Dialogues;

    public class DialogueSceneContext : HiddenBaseContext
    {
		public DialogueSceneContext()
		{

		}

		public DialogueSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup)
		{

		}

		#region Setup Terrain
		public override Model.UI.MainView MainView
		{
			get { return Model.UI.MainView.DialogueScene; }
		}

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
			this.commandBinder.Bind<StartSignal>().To<InitDialogueCommand>();
			this.commandBinder.Bind<AddDialogueChoiceSignal>().To<AddDialogueChoiceCommand>();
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
			mediationBinder.Bind<DialogueSceneView>().To<DialogueSceneMediator>();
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
			// As a singleton, every injection of this signal in the context receives the same
			// object, so a dispatch reaches all listeners added through any of them.
			injectionBinder.Bind<SetupDialogueViewSignal>().ToSingleton();
		}
		#endregion
	}
}
