/*
 * Connects the scene-discovered popup to app signals. A show request stores the scene and opens
 * the view, and when the view reports its animation done, the mediator tracks a funnel event for
 * that scene and asks for the next main menu animation.
 */
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Views.MainMenu {
	public class SceneDiscoveredMediator : Mediator {

		private Scene _scene;

		[Inject]
		public SceneDiscoveredView View {
			get;
			set;
		}

		[Inject]
		public ShowSceneDiscoveredSignal ShowSceneDiscoveredSignal {
			get;
			set;
		}

		[Inject]
		public ShowNextMainMenuAnimationSignal ShowNextMainMenuAnimationSignal {
			get;
			set;
		}

		[Inject]
		public TrackFunnelSignal TrackFunnelSignal {
			get;
			set;
		}

		public override void OnRegister() {
			ShowSceneDiscoveredSignal.AddListener(ShowSceneDiscoveredView);
			View.AnimationCompletedSignal.AddListener(SceneDiscoveredAnimationComplete);
		}
		
		public override void OnRemove() {
			ShowSceneDiscoveredSignal.RemoveListener(ShowSceneDiscoveredView);
			View.AnimationCompletedSignal.RemoveListener(SceneDiscoveredAnimationComplete);
		}

		private void ShowSceneDiscoveredView(Scene scene) {
			// Kept so the completion handler can build the funnel key, the scene id followed by
			// ".scene_discovered".
			_scene = scene;
			View.ShowView(scene);
		}


		private void SceneDiscoveredAnimationComplete() {
			TrackFunnelSignal.Dispatch(string.Format("{0}.{1}", _scene.Id, FunnelType.scene_discovered), false);
			ShowNextMainMenuAnimationSignal.Dispatch();
		}
	}
}
