using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Views.MainMenu;
using System.Linq;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Views.SceneInfo
{
	/// <summary>
	/// Mediator for scene info.
	/// </summary>
	public class SceneInfoMediator : Mediator, IMainMenuSubviewShown
	{
		/// <summary>
		/// Get or set show scene info signal.
		/// </summary>
		/// <value>The show scene info signal.</value>
		[Inject]
		public ShowSceneInfoSignal ShowSceneInfoSignal { get; set; }

		/// <summary>
		/// Get or set the view
		/// </summary>
		[Inject]
		public SceneInfoView View { get; set; }

		/// <summary>
		/// Get or set try play scene signal.
		/// </summary>
		/// <value>The try play scene signal.</value>
		[Inject]
		public TryPlayHOSceneSignal TryPlayHOSceneSignal { get; set; }

		/// <summary>
		/// Get player model.
		/// </summary>
		/// <value>The player.</value>
		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		/// <summary>
		/// Gets or sets the main menu subview shown signal.
		/// </summary>
		/// <value>The main menu subview shown signal.</value>
		[Inject]
		public MainMenuSubviewShownSignal MainMenuSubviewShownSignal { get; set; }

		/// <summary>
		/// Gets or sets show episode map signal.
		/// </summary>
		/// <value>Show episode map signal.</value>
		[Inject]
		public ShowEpisodeMapSignal ShowEpisodeMapSignal { get; set; }

		/// <summary>
		/// Gets or sets loader service
		/// </summary>
		/// <value>The loader service.</value>
		[Inject]
		public ILoaderService LoaderService { get; set; }

		/// <summary>
		/// Gets or sets PlaySFXSignal.
		/// </summary>
		/// <value>PlaySFXSignal</value>
		[Inject]
		public PlaySFXSignal PlaySFXSignal { get; set; }

		/// <summary>
		/// Get or set DisableInputSignal.
		/// </summary>
		[Inject]
		public DisableInputSignal DisableInputSignal { get; set; }

		[Inject]
		public CanDoTryDoSignal CanDoTryDoSignal { get; set; }

		[Inject]
		public GameState GameState { get; set; }

		/// <summary>
		/// The scene shown in the panel; buttons for investigate and previous or next all act on
		/// it.
		/// </summary>
		private Scene selectedScene;
		/// <summary>
		/// Whether the panel is currently moved in; used to avoid playing the move-in animation
		/// again when switching scenes.
		/// </summary>
		private bool movedIn;

		/// <summary>
		/// Register and construct view
		/// </summary>
		public override void OnRegister()
		{
			ShowSceneInfoSignal.AddListener(ShowSceneInfo);
			MainMenuSubviewShownSignal.AddListener(MainMenuSubviewShown);

			CanDoTryDoSignal.AddListener(HandleTryPlaySceneSucessfullyStarted);

			View.ButtonClickedSignal.AddListener(HandleButtonClickedSignal);
		}

		public override void OnRemove()
		{
			DisableInputSignal.RemoveListener(DisableInput);
			ShowSceneInfoSignal.RemoveListener(ShowSceneInfo);
			MainMenuSubviewShownSignal.RemoveListener(MainMenuSubviewShown);
			CanDoTryDoSignal.RemoveListener(HandleTryPlaySceneSucessfullyStarted);
			View.ButtonClickedSignal.RemoveListener(HandleButtonClickedSignal);
			BackButtonView.PopBackButtonHandler(HandleBackButton);
		}

		void HandleBackButton()
		{
			MoveMenu(false);
			BackButtonView.PopBackButtonHandler(HandleBackButton);
		}

		void ShowSceneInfo(Scene scene)
		{
			selectedScene = scene;

			//start loading of the sceneBackground
			LoaderService.LoadSceneBackground(scene, SceneBackgroundLoaded);
		}

		void ShowOtherScene(int delta)
		{
			// don't allow to show a scene before the first one
			if (selectedScene.IsFirstScene && delta < 0)
			{
				return;
			}
			// don't allow to show a scene after the last one
			if (selectedScene.IsLastScene && delta > 0)
			{
				return;
			}

			// Scenes are looked up by number, so delta 1 from scene 4 looks for scene 5.
			int newSceneNumber = selectedScene.Number + delta;

			var newScene = Player.CurrentEpisode
			                     .FindAllItems<Scene>()
			                     .Where(scene => scene.Playable)
			                     .FirstOrDefault(scene => scene.Number == newSceneNumber);

			if (newScene == null)
			{
				return;
			}

			this.selectedScene = newScene;

			//start loading of the sceneBackground
			LoaderService.LoadSceneBackground(selectedScene, (SceneBackground sceneBackground) => SceneBackgroundLoaded(sceneBackground, delta));
		}

		void HandleTryPlaySceneSucessfullyStarted()
		{
			View.EnableInvestigateButton(false);

			// Remove backbutton handler via method called when dismissing SceneInfoView
			BackButtonView.PopBackButtonHandler(HandleBackButton);
		}

		void SceneBackgroundLoaded(SceneBackground sceneBackground)
		{
			SceneBackgroundLoaded(sceneBackground, 0);
		}

		void SceneBackgroundLoaded(SceneBackground sceneBackground, int delta)
		{
			List<LayerSprite> sprites = new List<LayerSprite>(sceneBackground.BackgroundLayerSprites);

			// Blocker layers are drawn only while the scene is not expanded yet.
			if (!selectedScene.Progress.Expanded)
			{
				sprites.AddRange(sceneBackground.BlockerLayerSprites);
			}
			// The scale combines the asset format of a bundled or downloaded episode with the
			// episode zoom.
			float assetScaleFactor = AssetFormats.GetAssetScaleFactor(GameConstants.IsBundledEpisode(Player.CurrentEpisodeId)) *
			                         AssetFormats.ZoomIntoHOScene(Player.CurrentEpisodeId);
			View.UpdateView(selectedScene, sprites, delta, assetScaleFactor);
			if (!movedIn) MoveMenu(true);
		}

		/// <summary>
		/// Moving in subscribes to input disabling, tells other subviews to close and claims the
		/// back button; moving out undoes these and returns to the episode map.
		/// </summary>
		void MoveMenu(bool moveIn)
		{
			View.PlayShownAnimation(moveIn);
			PlaySFXSignal.Dispatch(moveIn ? "journal_in" : "journal_out");

			if (moveIn)
			{
				DisableInputSignal.AddListener(DisableInput);
				// Other subviews receive this and close, while this mediator ignores its own type
				// in MainMenuSubviewShown.
				MainMenuSubviewShownSignal.Dispatch(View.GetType());
				BackButtonView.PushBackButtonHandler(HandleBackButton);
			}
			else
			{
				DisableInputSignal.RemoveListener(DisableInput);
				ShowEpisodeMapSignal.Dispatch();
				BackButtonView.PopBackButtonHandler(HandleBackButton);
			}

			movedIn = moveIn;
		}

		void HandleButtonClickedSignal(string buttonName)
		{
			switch (buttonName)
			{
				case "buttonCloseSceneInfo":
					MoveMenu(false);
					break;
				case "buttonInvestigate":
					TryPlayHOSceneSignal.Dispatch(selectedScene);
					break;
				case "buttonNextScene":
					ShowOtherScene(1);
					break;
				case "buttonPreviousScene":
					ShowOtherScene(-1);
					break;
			}
		}

		public void MainMenuSubviewShown(System.Type viewType)
		{
			// Only closes if this panel is moved in, so hidden panels do not dispatch the episode
			// map.
			if (viewType != View.GetType() && movedIn)
			{
				MoveMenu(false);
			}
		}

		private void DisableInput(bool disable)
		{
			// Swipe input is turned off while global input is disabled so scenes cannot be
			// switched meanwhile.
			View.EnableSwipeInput(!disable);
		}
	}
}
