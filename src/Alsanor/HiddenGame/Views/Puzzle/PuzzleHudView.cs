/*
 * Holds the puzzle HUD widgets (pause and tutorial buttons, energy reward display and pause popup)
 * and exposes their clicks as signals for the mediator. Start wires the buttons and hides
 * everything, after which the mediator drives visibility through the toggle methods. Showing the
 * tutorial panel starts a coroutine that enables its animation and allows tapping once the clip
 * length has passed.
 */
using strange.extensions.signal.impl;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class PuzzleHudView : strange.extensions.mediation.impl.View
    {
        [SerializeField]
        protected Button PauseButton;
        [SerializeField]
        protected Button TutorialButton;
        [SerializeField]
        protected PuzzleEnergyRewardsView PuzzleEnergyRewardsView;
        [SerializeField]
        protected PuzzlePopupView PuzzlePausePopup;

        /// <summary>
        /// The pause button dispatches true here, and the popup's continue button dispatches false.
        /// </summary>
        internal Signal<bool> PausePuzzleTriggeredSignal = new Signal<bool>();
        internal Signal QuitButtonClickedSignal = new Signal();
        internal Signal TutorialButtonClickedSignal = new Signal();

        private PuzzleTutorialPanel _puzzleTutorialPanel;
        public PuzzleTutorialPanel PuzzleTutorialPanel
        {
            get
            {
                // The panel is found lazily among the parent's children, inactive ones included,
                // and the first match is taken. It is then cached, so the search runs again only
                // if the cached object is destroyed.
                if (_puzzleTutorialPanel == null)
                {
                    _puzzleTutorialPanel = transform.parent.GetComponentsInChildren<PuzzleTutorialPanel>(true)[0];
                }
                return _puzzleTutorialPanel;
            }
        }

        protected override void Start()
        {
            TutorialButton.onClick.AddListener(() => TutorialButtonClickedSignal.Dispatch());
            PauseButton.onClick.AddListener(() => PausePuzzleTriggeredSignal.Dispatch(true));

            PuzzlePausePopup.ContinueButtonClickedSignal.AddListener(() => PausePuzzleTriggeredSignal.Dispatch(false));
            PuzzlePausePopup.QuitButtonClickedSignal.AddListener(() => QuitButtonClickedSignal.Dispatch());

            // Everything starts hidden; the HUD appears only when the mediator toggles it on.
            ToggleHud(false);
            TogglePauseMenu(false);
            ToggleTutorialPanel(false);
        }

        internal void SetupEnergyRewardsView(int amount, float timePerEnergy)
        {
            PuzzleEnergyRewardsView.SetEnergyAmount(amount);
            PuzzleEnergyRewardsView.SetAnimationSpeed(timePerEnergy);
        }

        internal void UpdateEnergyRewardsView(float amount)
        {
            PuzzleEnergyRewardsView.UpdateEnergy(amount);
        }

        internal void TogglePauseMenu(bool status)
        {
            PuzzlePausePopup.gameObject.SetActive(status);
        }

        internal void ToggleHud(bool status)
        {
            PauseButton.gameObject.SetActive(status);
            TutorialButton.gameObject.SetActive(status);
            PuzzleEnergyRewardsView.gameObject.SetActive(status);
        }

        /// <summary>
        /// Hiding only disables the animation component, while showing activates the panel and
        /// starts PlayTutorialAnimation.
        /// </summary>
        public virtual void ToggleTutorialPanel(bool status, bool fullWait = false)
        {
            PuzzleTutorialPanel.gameObject.SetActive(status);
            if (status)
            {
                StartCoroutine(PlayTutorialAnimation(fullWait));
            }
            else
            {
                PuzzleTutorialPanel.TutorialAnimation.enabled = false;
            }
        }

        private IEnumerator PlayTutorialAnimation(bool fullWait)
        {
            // With fullWait, taps stay blocked for the whole clip: for example, a 2-second clip
            // keeps TapEnabled false for 2 seconds. Without fullWait, tapping is allowed at once
            // and the final assignment changes nothing.
            PuzzleTutorialPanel.TapEnabled = !fullWait;
            PuzzleTutorialPanel.TutorialAnimation.enabled = true;
            yield return new WaitForSeconds(PuzzleTutorialPanel.TutorialAnimation.clip.length);
            PuzzleTutorialPanel.TapEnabled = true;
        }
    }
}
