/*
 * Main-menu animation step that shows newly unlocked tasks in the journal when GameState has any
 * pending, and empties that list once the animation completes.
 */
namespace Alsanor.HiddenGame.Controller.MainMenu
{
    public class ShowRecentlyUnlockedTasksCommand : BaseMainMenuAnimationCommand
    {
        [Inject]
        public ShowNewTasksInJournalSignal ShowNewTasksInJournalSignal { get; set; }

        protected override bool ShouldPlayAnimation()
        {
            // A null or empty list skips the step.
            return !ListExtensions.IsNullOrEmptyList(GameState.UnlockedTasksToShow);
        }

        protected override void PerformAnimation()
        {
            ShowNewTasksInJournalSignal.Dispatch();
        }

        protected override void OnAnimationCompleted()
        {
            GameState.UnlockedTasksToShow.Clear();
        }
    }
}
