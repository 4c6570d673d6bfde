/*
 * Shows an energy reward count as "x" followed by a number, rounding up. The icon animation
 * replays each time the shown whole number changes to a positive value.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class PuzzleEnergyRewardsView : View
    {
        [SerializeField]
        private Animation _energyIconAnimation;

        [SerializeField]
        private Text _energyAmountLabel;

        /// <summary>
        /// Last count animated. It starts at -1, so the first positive value always plays.
        /// </summary>
        private int _animating = -1;

        public void UpdateEnergy(float amount)
        {
            // Rounds up; for example, 2.3 shows x3.
            int intEnergy = Mathf.CeilToInt(amount);
            SetEnergyAmount(intEnergy);

            if(_animating != intEnergy)
            {
                _animating = intEnergy;
                if(_animating > 0)
                {
                    _energyIconAnimation.Rewind();
                    _energyIconAnimation.Play();
                }
            }
        }

        public void SetEnergyAmount(int amount)
        {
            _energyAmountLabel.text = string.Format("x{0}", amount);
        }

        public void SetAnimationSpeed(float timePerEnergy)
        {
            AnimationState animationState = _energyIconAnimation[_energyIconAnimation.clip.name];
            // Normalized speed is timePerEnergy divided by the clip length; for example, 2 / 0.5 =
            // 4. Autoplay is turned off, so the clip runs only from UpdateEnergy.
            animationState.normalizedSpeed = timePerEnergy / animationState.length;
            _energyIconAnimation.playAutomatically = false;
        }
    }
}
