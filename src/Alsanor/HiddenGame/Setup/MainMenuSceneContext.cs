/*
 * Sets up the main menu scene's context by binding twelve view types, each to its own mediator, so
 * that when one of these views registers in the scene, its mediator is created for it. The
 * command, model, service and signal bootstraps are left empty. The scene reports itself as
 * MainView.MainMenuScene and asks for a fade in on start and a fade out on exit.
 */
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Views.MainMenu;
using Alsanor.HiddenGame.Views.SceneInfo;
using Alsanor.HiddenGame.Views.Tutorial;
using UnityEngine;

namespace Alsanor.HiddenGame.Setup
{
	/// <summary>
	/// The main menu's context: its views and their mediators. Its flow runs in the root context.
	/// </summary>
	public class MainMenuSceneContext : HiddenBaseContext
	{
		public MainMenuSceneContext() {}
		/// <summary>
		/// Forwards the view and the autoStartup flag to HiddenBaseContext; the empty constructor
		/// leaves both unset.
		/// </summary>
		public MainMenuSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public override MainView MainView { get { return MainView.MainMenuScene; } }
		public override bool FadeInOnStart { get { return true; } }
		public override bool FadeOutOnExit { get { return true; } }

		protected override void BootstrapCommands()
		{
		}

		protected override void BootstrapModels()
		{
		}

		protected override void BootstrapViews()
		{
			// Each line pairs one view type with one mediator type, and no view type is bound
			// twice.
			mediationBinder.Bind<MainMenuView>().To<MainMenuMediator>();
			mediationBinder.Bind<BottomBarView>().To<BottomBarMediator>();
			mediationBinder.Bind<TopStatusBarView>().To<TopStatusBarMediator>();
			mediationBinder.Bind<JournalView>().To<JournalMediator>();
			mediationBinder.Bind<SceneInfoView>().To<SceneInfoMediator>();
			mediationBinder.Bind<SceneDiscoveredView>().To<SceneDiscoveredMediator>();
			mediationBinder.Bind<SettingsMenuView>().To<SettingsMenuMediator>();
			mediationBinder.Bind<LanguageSelectorView>().To<LanguageSelectorMediator>();
			mediationBinder.Bind<DebugMenuView>().To<DebugMenuMediator>();
			mediationBinder.Bind<PasswordProtectedView>().To<PasswordProtectedMediator>();
			mediationBinder.Bind<HiddenWebView>().To<HiddenWebMediator>();
			mediationBinder.Bind<TutorialView>().To<TutorialMediator>();
		}

		protected override void BootstrapServices()
		{
		}

		protected override void BootstrapSignals()
		{
		}
	}
}
