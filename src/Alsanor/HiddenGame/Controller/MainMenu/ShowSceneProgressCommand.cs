/*
 * Main-menu animation step that shows mastery progress on the scene button when the last
 * hidden-object game increased it. It drops the game model once the animation completes.
 */
namespace Alsanor.HiddenGame.Controller.MainMenu
{
	public class ShowSceneProgressCommand : BaseMainMenuAnimationCommand
	{
		[Inject]
		public ShowSceneProgressAtSceneButtonSignal ShowSceneProgressAtSceneButtonSignal { get; set; }

		protected override bool ShouldPlayAnimation()
		{
			return GameState.HOGameModel != null && GameState.HOGameModel.MasteryProgressIncreased;
		}

		protected override void PerformAnimation()
		{
			ShowSceneProgressAtSceneButtonSignal.Dispatch(GameState.HOGameModel);
		}

		protected override void OnAnimationCompleted()
		{
			GameState.HOGameModel = null;
		}
	}
}
