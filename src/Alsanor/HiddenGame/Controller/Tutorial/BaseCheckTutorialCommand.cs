/*
 * Shows one tutorial step and records it on the player once it is performed. When tutorials are on
 * and ShouldShowTutorial holds, Execute dispatches the step signal of type T, resolved from the
 * injection binder. The step then either completes at once or the command retains itself until
 * TutorialStepPerformedSignal fires. Completion bumps TutorialIndex, adds the step to
 * CompletedTutorialSteps, optionally saves, runs the subclass hook, then releases or fails.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Model.Player;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
    public abstract class BaseCheckTutorialCommand<T> : Command where T : DoTutorialStepSignal
    {
        [Inject]
        public TutorialConfigManager TutorialConfigManager { get; set; }
        [Inject]
        public Model.Player.Progress.Player Player { get; set; }
        [Inject]
        public IEpisodeManager EpisodeManager { get; set; }
        [Inject]
        public TutorialStepPerformedSignal TutorialStepPerformedSignal { get; set; }
        [Inject]
        public SaveCurrentPlayerSignal SaveCurrentPlayerSignal { get; set; }
        [Inject]
        public GameSettings GameSettings { get; set; }

        protected abstract TutorialStep TutorialStep { get; }
        /// <summary>
        /// False makes a performed step call Fail, which stops the rest of the command sequence;
        /// true calls Release instead.
        /// </summary>
        protected virtual bool ContinueSequence { get { return false; } }
        /// <summary>
        /// True completes the step right after its signal is dispatched, without retaining or
        /// waiting.
        /// </summary>
        protected virtual bool CompleteOnContextStart { get { return false; } }

        protected virtual void ConcludingActionOnCompletion() { }
        
        protected virtual bool ShouldShowTutorial { get { return TutorialConfigManager.CurrentTutorial == TutorialStep; } }

        protected virtual bool ShouldSavePlayer { get { return true; } }
        public override void Execute()
        {
            // Here, and when the step should not show, Execute returns without failing, so the
            // sequence carries on.
            if (!GameSettings.IsTutorialEnabled)
                return;

            if (ShouldShowTutorial) {
                AlsanorDebug.Log("Tutorial Step Started: " + TutorialStep);
				
                injectionBinder.GetInstance<T>().Dispatch();

                if (CompleteOnContextStart)
                    TutorialStepPerformed();
                else
                {
                    TutorialStepPerformedSignal.AddListener(TutorialStepPerformed);
                    // After this Retain, the command stays alive until TutorialStepPerformed
                    // releases or fails it.
                    Retain();
                }
            }
        }

        void TutorialStepPerformed()
        {
            TutorialStepPerformedSignal.RemoveListener(TutorialStepPerformed);

            CompleteTutorialStep();
            // The subclass hook runs after the step is recorded and saved, and before Release or
            // Fail.
            ConcludingActionOnCompletion();

            if (ContinueSequence)
                Release();
            else Fail();
        }

        void CompleteTutorialStep()
        {
			AlsanorDebug.Log("Tutorial Step Completed: " + TutorialStep);

			Player.TutorialIndex++;
			Player.CompletedTutorialSteps.Add(TutorialStep);
			if (ShouldSavePlayer)
                SaveCurrentPlayerSignal.Dispatch();
        }
    }
}
