/*
 * Runs the crosshair for one target through three stages: aiming with the first crosshair, aiming
 * again with the second, then firing. The crosshair colliders report when they enter or leave the
 * target area; while a crosshair is over the target its animation slows down and changes color. A
 * fire that lands on the target moves to the next stage, and a miss fades the crosshair out for a
 * moment and speeds up the grow animation. Assigning Target puts the crosshair back to the start
 * stage, and reaching the end plays the bullet animation and reports the destroyed target.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Views.Common;
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Views.Puzzle.Timing
{
    public class TimingPuzzleCrosshair : BaseView
    {
        [SerializeField]
        private RectTransform _crosshairHit;

        [SerializeField]
        private TimingPuzzleCrosshairCollider _crosshair1;
        [SerializeField]
        private TimingPuzzleCrosshairCollider _crosshair2;

        /// <summary>
        /// Starting speed of the grow animation; it is set again at the start and after a hit,
        /// which undoes any speed-up from misses.
        /// </summary>
        [SerializeField]
        private float _growSpeed = 0.01f;
        /// <summary>
        /// Multiplier applied to the grow speed on each miss, e.g. 0.01 becomes 0.015 and then
        /// 0.0225.
        /// </summary>
        [SerializeField]
        private float _growSpeedAcceleration = 1.5f;
        [SerializeField]
        private float _crosshairSpeed = 1.5f;
        /// <summary>
        /// Multiplies the crosshair speed while it is over the target, e.g. 1.5 becomes 0.75.
        /// </summary>
        [SerializeField]
        private float _slowdownFactorInTargetArea = 0.5f;        

        /// <summary>
        /// Speed that the active crosshair's animation returns to when it leaves the target.
        /// </summary>
        private float _currentSpeed;
        [SerializeField]
        private Animation _crosshairAnimation;
        [SerializeField]
        private AnimationClip _crosshairHitAnimation;
        [SerializeField]
        private AnimationClip _crosshairMissclickAnimation;
        [SerializeField]
        private AnimationClip _crosshairFadingAnimation;
        [SerializeField]
        private Animation _crosshairGrowOverTime;
        [SerializeField]
        private Animation _bulletAnimation;
        /// <summary>
        /// Set by PausAnimations; the waiting loops in both coroutines keep waiting while it is
        /// true, even after their animations end.
        /// </summary>
        private bool _animationPaused;        
        /// <summary>
        /// True while a miss's fade-out runs, which blocks firing and the speed adjustment in
        /// Update.
        /// </summary>
        private bool _fireDisabled;
        private Coroutine _stageHitCoroutine;
        
        /// <summary>
        /// Only the active crosshair's Collision signal is connected, so an inactive crosshair
        /// cannot change OnTarget.
        /// </summary>
        private TimingPuzzleCrosshairCollider _activeCrosshair;
        /// <summary>
        /// ActiveCrosshair automatically removes handler if previous value is not null and adds handler if new value is not null.
        /// </summary>
        private TimingPuzzleCrosshairCollider ActiveCrosshair
        {
            get
            {
                return _activeCrosshair;
            }
            set
            {
                if (_activeCrosshair != null)
                {
                    _activeCrosshair.Collision.RemoveListener(HandleCrosshairCollision);
                }

                _activeCrosshair = value;

                if (_activeCrosshair != null)
                {
                    _activeCrosshair.Collision.AddListener(HandleCrosshairCollision);
                }
            }
        }
        private TimingPuzzleTargetView _target;
        public TimingPuzzleTargetView Target
        {
            get
            {
                return _target;
            }
            set
            {
                // Moves the crosshair to the target's crosshair point and restarts it at the first
                // stage.
                _target = value;
                transform.localPosition = _target.CrosshairTarget;
                Stage = CrosshairStage.Start;
            }
        }

        public Signal<TimingPuzzleTargetView> TargetDestroyedSignal = new Signal<TimingPuzzleTargetView>();

        [SerializeField]
        private Color _onTargetColor = Color.green;

        private CrosshairStage _stage;
        private CrosshairStage Stage
        {
            get
            {
                return _stage;
            }
            // The setter never compares with the old value, so assigning the current stage runs
            // its handler again, as EnableCrosshairs does.
            set
            {
                _stage = value;
                switch (_stage)
                {
                    case CrosshairStage.Start:
                        ProcessStageStart();
                        break;
                    case CrosshairStage.Hit:
                        // The coroutine is kept so that ResetCrosshairs can stop it if the stage
                        // changes before the hit animation ends.
                        _stageHitCoroutine = StartCoroutine(ProcessStageHit());
                        break;
                    case CrosshairStage.End:
                        ProcessStageEnd();
                        break;
                }
            }
        }

        /// <summary>
        /// The grow animation is not rewound here, only set back to the starting speed.
        /// </summary>
        private void ProcessStageStart()
        {
            ResetCrosshairs();

            _crosshairHit.gameObject.SetActive(true);

            _crosshairGrowOverTime[_crosshairGrowOverTime.clip.name].speed = _growSpeed;
            _crosshairGrowOverTime.Play();

            SetActiveCrosshair(_crosshair1);
        }

        /// <summary>
        /// Plays the hit animation with the first crosshair held still, then restarts the grow
        /// animation and hands control to the second crosshair.
        /// </summary>
        private IEnumerator ProcessStageHit()
        {
            ResetCrosshairs();

            _crosshair1.gameObject.SetActive(true);
            _crosshair1.animation.Stop();

            _crosshairHit.gameObject.SetActive(true);
            _crosshairAnimation.clip = _crosshairHitAnimation;
            _crosshairAnimation.Rewind();
            _crosshairAnimation.Play();

            // Waits until the hit animation has ended and the animations are not paused.
            while (_animationPaused || _crosshairAnimation.isPlaying)
            {
                yield return null;
            }

            _crosshairGrowOverTime.Rewind();
            _crosshairGrowOverTime[_crosshairGrowOverTime.clip.name].speed = _growSpeed;
            _crosshairGrowOverTime.Play();
            
            SetActiveCrosshair(_crosshair2);
        }

        private void ProcessStageEnd()
        {
            // Turns off all crosshairs, which also makes CanFire false.
            ResetCrosshairs();
            _bulletAnimation.Play();
            TargetDestroyedSignal.Dispatch(Target);
        }

        /// <summary>
        /// The property setter connects the collision handler before the crosshair is shown and its
        /// animation starts.
        /// </summary>
        private void SetActiveCrosshair(TimingPuzzleCrosshairCollider crosshair)
        {
            ActiveCrosshair = crosshair;

            ActiveCrosshair.gameObject.SetActive(true);
            RunCrosshairAnimation(ActiveCrosshair, true, _crosshairSpeed);
        }

        private void RunCrosshairAnimation(TimingPuzzleCrosshairCollider crosshair, bool playAnimate, float speed)
        {
            if (crosshair != null)
            {
                _currentSpeed = speed;
                // Clears any on-target state left from the previous crosshair; because
                // ActiveCrosshair is already set, the color reset applies to the new crosshair.
                OnTarget = false;
                
                Animation crosshairAnimation = crosshair.animation;
                SetSpeedOfAnimation(crosshairAnimation, speed);

                crosshairAnimation.Play(crosshairAnimation.clip.name);
            }
        }

        private void SetSpeedOfAnimation(Animation animation, float speed)
        {
            // Sets the speed of every clip on the component, including the fade clip.
            foreach (AnimationState animationState in animation)
            {
                animationState.speed = speed;
            }
        }

        /// <summary>
        /// Stops any hit coroutine that is still running, hides everything and disconnects the
        /// collision handler.
        /// </summary>
        private void ResetCrosshairs()
        {
            if (_stageHitCoroutine != null)
            {
                StopCoroutine(_stageHitCoroutine);
                _stageHitCoroutine = null;
            }

            ResetCrosshairAnimations();

            _crosshair1.gameObject.SetActive(false);
            _crosshair2.gameObject.SetActive(false);
            _crosshairHit.gameObject.SetActive(false);

            ActiveCrosshair = null;
        }

        private void ResetCrosshairAnimations()
        {
            _crosshair1.animation.Stop();
            _crosshair2.animation.Stop();
        }

        /// <summary>
        /// Disabling an animation state freezes it in place; hide lowers the alpha to 0 only while
        /// pausing, and unpausing always makes the crosshair visible again.
        /// </summary>
        public void PausAnimations(bool status, bool hide = false)
        {
            _animationPaused = status;
            if (ActiveCrosshair != null)
            {
                ActiveCrosshair.animation[ActiveCrosshair.animation.clip.name].enabled = !status;
                ActiveCrosshair.animation[_crosshairFadingAnimation.name].enabled = !status;
            }
            _crosshairAnimation[_crosshairMissclickAnimation.name].enabled = !status;
            _crosshairAnimation[_crosshairHitAnimation.name].enabled = !status;
            _crosshairGrowOverTime[_crosshairGrowOverTime.clip.name].enabled = !status;

            GetComponent<CanvasGroup>().alpha = status && hide ? 0 : 1;
        }

        /// <summary>
        /// Turning the crosshairs back on reruns the current stage's handler, which restarts that
        /// stage from its beginning.
        /// </summary>
        public void EnableCrosshairs(bool status)
        {
            if (!status)
            {
                ResetCrosshairs();
            }
            else
            {
                Stage = _stage;
            }
        }

        /// <summary>
        /// Scales the active crosshair's speed every frame, so it slows as soon as it enters the
        /// target area.
        /// </summary>
        protected override void Update()
        {
            if (CanFire)
            {
                Animation crosshairAnimation = ActiveCrosshair.animation;
                
                float factor = 1;
                if (OnTarget)
                {
                    factor = _slowdownFactorInTargetArea;
                }

                SetSpeedOfAnimation(crosshairAnimation, _currentSpeed * factor);
            }
        }

        private void HandleCrosshairCollision(bool enter)
        {
            OnTarget = enter;
        }

        private bool CanFire
        {
            get
            {
                return !_fireDisabled && Stage != CrosshairStage.End && ActiveCrosshair != null;
            }
        }

        private bool _onTarget;
        /// <summary>
        /// The setter acts only when the value changes, and it colors the active crosshair with
        /// _onTargetColor while on target and white otherwise.
        /// </summary>
        private bool OnTarget
        {
            get
            {
                return _onTarget;
            }
            set
            {
                if (_onTarget != value)
                {
                    _onTarget = value;
                    if (ActiveCrosshair != null)
                    {
                        ActiveCrosshair.CrosshairImage.color = _onTarget ?  _onTargetColor : Color.white;
                    }
                }
            }
        }

        /// <summary>
        /// Fades the active crosshair out after a miss and blocks firing until the fade ends, then
        /// plays its default clip again.
        /// </summary>
        private IEnumerator ResetActiveCrosshairCoroutine()
        {
            _fireDisabled = true;

            ActiveCrosshair.animation.Stop();
            // Fades to full weight at once, replacing the stopped aiming clip.
            ActiveCrosshair.animation.Blend(_crosshairFadingAnimation.name, 1, 0);
            // The loop also ends if the crosshair is cleared, for example by a stage change, and
            // in that case nothing is replayed.
            while (ActiveCrosshair != null && (_animationPaused || ActiveCrosshair.animation.IsPlaying(_crosshairFadingAnimation.name)))
            {
                yield return null;
            }

            _fireDisabled = false;

            if (ActiveCrosshair != null)
            {
                ActiveCrosshair.animation.Play();
            }
        }

        public void FireOnTarget()
        {
            if (!CanFire)
            {
                return;
            }

            // A hit moves to the next stage through the Stage setter, so the stage handler runs.
            if (OnTarget)
            {
                OnTarget = false;
                Stage++;
            }
            else
            {
                StartCoroutine(ResetActiveCrosshairCoroutine());

                // Each miss raises the grow speed for the rest of the current stage.
                _crosshairGrowOverTime[_crosshairGrowOverTime.clip.name].speed *= _growSpeedAcceleration;
                _crosshairAnimation.clip = _crosshairMissclickAnimation;
                _crosshairAnimation.Rewind();
                _crosshairAnimation.Play();
            }
            OnTarget = false;
        }

        private enum CrosshairStage
        {
            Start,
            Hit,
            End
        }
    }
}
