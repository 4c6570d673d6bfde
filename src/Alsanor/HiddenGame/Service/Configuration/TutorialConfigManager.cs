/*
 * Tracks tutorial progress against a fixed list of steps, using Player.TutorialIndex as the
 * position of the next step to do. Steps before the index count as completed. CurrentTutorial
 * returns None once the index passes the end. UpdateConfig ignores its JSON, so the sequence
 * cannot be changed from configuration.
 */
namespace Alsanor.HiddenGame.Service.Configuration
{
    using System.Collections.Generic;
    using Alsanor.HiddenGame.Model.Player.Progress;
    using Alsanor.HiddenGame.Model.Tutorial;

    using JsonMapper = LitJson.JsonMapper;

    public class TutorialConfigManager : IConfigHolder
    {
        /// <summary>
        /// HOItem appears twice, so two HOItem steps must be completed before EndRound becomes
        /// current.
        /// </summary>
        List<TutorialStep> _tutorialSteps = new List<TutorialStep>
                                                {
            TutorialStep.HOItem,TutorialStep.HOItem, TutorialStep.EndRound,TutorialStep.BadgeTask,TutorialStep.TimerTaskStart,TutorialStep.TimerTaskSkip,TutorialStep.TutorialGameLoop,TutorialStep.EpisodeGateFreeGift,TutorialStep.EpisodeGateSkip
                                                };

        [Inject]
        public Player Player { get; set; }

        public List<TutorialStep> TutorialSteps { get { return _tutorialSteps; } }

        public void UpdateConfig(string json)
        {
        }

        public TutorialStep CurrentTutorial
        {
            get
            {
                return !AllTutorialStepsCompleted ? _tutorialSteps[Player.TutorialIndex] : TutorialStep.None;
            }
        }

        public bool TutorialStepCompleted(TutorialStep tutorialStep)
        {
            // Only steps before the index count; for HOItem this becomes true once the index
            // reaches 1.
            for (int i = 0; i < Player.TutorialIndex; i++)
            {
                if (_tutorialSteps[i] == tutorialStep)
                {
                    return true;
                }
            }
            return false;
        }

        public bool AllTutorialStepsCompleted { get { return Player.TutorialIndex >= _tutorialSteps.Count; } }

        public void CompleteAllTutorialSteps()
        {
            Player.TutorialIndex = _tutorialSteps.Count;
        }

        public void ResetTutorialSetps()
        {
            Player.TutorialIndex = 0;
        }
    }
}
