/*
 * Rating-flow variant used after a puzzle. Both the early and the late paths additionally require
 * the puzzle to have been solved faster than the configured threshold. For example, 45 seconds
 * against a threshold of 60 passes. The common conditions are unchanged.
 */
namespace Alsanor.HiddenGame.Controller.Common
{
	public class TryTriggerRatingFlowAfterPuzzleCommand : TryTriggerRatingFlowCommand {

		#region Dependencies

		[Inject]
		public Model.Player.GameState GameState { get; set; }
				
		private bool PuzzleTriggerCondition {
			get {
				return GameState.PuzzleGameModel.TimeElapsedInSeconds < RatingFilter.puzzleTimeElapsedThreshold;
			}
		}

		protected override bool EarlyConditionsFulfilled {
			get {
				return base.EarlyConditionsFulfilled && PuzzleTriggerCondition;
			}
		}

		protected override bool LateConditionsFulfilled {
			get {
				return base.LateConditionsFulfilled && PuzzleTriggerCondition;
			}
		}
			
		#endregion

	}
}
