/*
 * Tutorial stages, with None as the zero default meaning no step.
 */
namespace Alsanor.HiddenGame.Model.Tutorial
{
  public enum TutorialStep
  {
    None,
    HOItem,
    TaskComplete,
    EndRound,
    BadgeTask,
    TimerTaskStart,
    TimerTaskSkip,
    EpisodeGateFreeGift,
    EpisodeGateSkip,
    TutorialGameLoop
  }
}
