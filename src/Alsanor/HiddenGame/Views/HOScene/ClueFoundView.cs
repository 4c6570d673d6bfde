/*
 * Shows the popup for a found clue. SetupClue records the frame, fills the name and icon, and
 * activates and plays only the effect animation whose index equals the type. It keeps that
 * animation as the current one, hides the frame, and deactivates the effect once it stops. Update
 * dispatches ScreenTappedSignal on tap release, but only for taps that began after the clue was
 * set up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Views.HOScene
{
    public class ClueFoundView : BaseView
    {
        [SerializeField]
        private Text _clueName;
		[SerializeField]
		private Image _icon;
		[SerializeField]
		private Animation[] _clueEffectAnimations;
		[SerializeField]
		private GameObject _frame;
		[SerializeField]
		private GameObject _darkLayer;
        [SerializeField]
        private ParticleSystem _particles;

        /// <summary>
        /// Frame numbers that tell a fresh tap from one already in progress when the clue appeared.
        /// </summary>
        private int _tapStartFrame;
        private int _clueFoundFrame;
		private Animation _currentAnimation;

        public bool IsPlaying { get { return _currentAnimation.isPlaying; } }
        public bool IsPopupActive { get { return _frame.activeSelf; } }

		protected override void Start()
		{
			foreach (var clueEffect in _clueEffectAnimations)
			{
				clueEffect.gameObject.SetActive(false);
			}
			ShowFrame(false);
		}

        protected override void Update()
        {
            if (Input.GetButtonDown("Fire1"))
                _tapStartFrame = Time.frameCount;

            // Strictly greater: a press in the same frame as SetupClue does not count.
            if (Input.GetButtonUp("Fire1") && _tapStartFrame > _clueFoundFrame)
                ScreenTappedSignal.Dispatch();
        }

        public void SkipAnimation()
        {
            _currentAnimation.Stop();
        }

		public void ShowFrame(bool state)
		{
			_frame.SetActive (state);
			_darkLayer.SetActive (state);
            // Particles are hidden whichever state is requested.
            _particles.gameObject.SetActive(false);
		}

		public void SetupClue(string clueName, Sprite clueIcon, int type) 
		{
            _clueFoundFrame = Time.frameCount;
			_icon.sprite = clueIcon;
			_clueName.text = clueName;
			for (int i = 0; i < _clueEffectAnimations.Length; i++) 
			{
				// A type outside the array range leaves every effect inactive and keeps the
				// previous current animation.
				_clueEffectAnimations[i].gameObject.SetActive (type == i);
				if (_clueEffectAnimations[i].gameObject.activeSelf) 
				{
					_currentAnimation = _clueEffectAnimations [i];
					_currentAnimation.Play ();
					StartCoroutine (DeactivateEffectAfterPlaying (_currentAnimation));
				}
			}
			ShowFrame (false);
		}

        /// <summary>
        /// Polls each frame until the animation ends, then hides its object.
        /// </summary>
        private static IEnumerator DeactivateEffectAfterPlaying(Animation anim)
		{
			while (anim.isPlaying)
				yield return null;

			anim.gameObject.SetActive (false);
		}

        public void StartClueFoundEffect()
		{
            gameObject.SetActive(true);
		}
    }
} // namespace Alsanor.HiddenGame.Views.HOScene
