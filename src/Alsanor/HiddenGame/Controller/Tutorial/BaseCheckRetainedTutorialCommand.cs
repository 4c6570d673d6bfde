/*
 * Base for tutorial checks that release instead of failing once their step is performed, so the
 * sequence goes on.
 */
namespace Alsanor.HiddenGame.Controller.Tutorial
{
    public abstract class BaseCheckRetainedTutorialCommand<T> : BaseCheckTutorialCommand<T> where T : DoTutorialStepSignal
    {
        protected override bool ContinueSequence
        {
            get { return true; }
        }
    }

}
