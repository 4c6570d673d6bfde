/*
 * Drives a press-and-hold fingerprint marker that fills a progress bar while the pointer is held
 * on it and drains the bar when released. The pointer handlers only set _filling, and Update does
 * the per-frame filling or draining until the bar is full. A full bar raises FingerprintTaken,
 * swaps to the taken effect and freezes the view. Callers set it up with SetFingerprintImage and
 * then Show. After it is taken, AnimateFingerprintTaken shrinks it toward a destination, raises
 * FingerprintTakenAnimationFinished and hides it.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class HighlightedFingerprintView : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private Image _imageFingerprint;
        [SerializeField]
        private GameObject _highlightEffect;
        [SerializeField]
        private GameObject _fillEffect;
        [SerializeField]
        private GameObject _fingerprintTakenEffect;
        [SerializeField]
        private Image _progressBar;

        /// <summary>
        /// The bar jumps to this fraction on the first frame of a press; with FillTime 2 the
        /// remaining 0.9 takes 1.8 seconds of holding.
        /// </summary>
        public float StartFillAmount = 0.1f;
        public float FillTime = 2f;
        public float FingerprintTakenAnimationTime = 1f;
        public float FingerprintTakenAnimationEndScale = 0.4f;
        public event Action FingerprintTaken = delegate {};
        public event Action FingerprintTakenAnimationFinished = delegate {};

        private bool _filling;
        private bool _finished;

        public void SetFingerprintImage (Image image)
        {
            // The view stays hidden until Show, and copying the sprite and anchored position makes
            // it sit exactly over the given image.
            gameObject.SetActive (false);
            _imageFingerprint.sprite = image.sprite;
            RectTransform rectTransform = GetComponent<RectTransform> ();
            rectTransform.anchoredPosition = image.rectTransform.anchoredPosition;
        }

        public void Show ()
        {
            _progressBar.fillAmount = 0f;
            gameObject.SetActive (true);
        }

        public void AnimateFingerprintTaken (Vector3 destination)
        {
            StartCoroutine (FingerprintTakenAnimationCoroutine (destination));
        }

        private void Update ()
        {
            if (!_finished)
            {
                if (_filling) Fill (Time.deltaTime);
                else Unfill (Time.deltaTime);
            }
        }

        /// <summary>
        /// The fill effect being inactive marks a fresh press, so the bar restarts at
        /// StartFillAmount. A press that comes before the bar has drained to zero keeps going from
        /// the current amount.
        /// </summary>
        private void Fill (float deltaTime)
        {
            if (!_fillEffect.activeSelf)
            {
                _progressBar.fillAmount = StartFillAmount;
                ToggleFillEffect (true);
            }
            else _progressBar.fillAmount += deltaTime / FillTime;
            if (_progressBar.fillAmount >= 1f)
            {
                FinishFilling ();
            }
        }

        private void Unfill (float deltaTime)
        {
            // The bar drains at the same rate it fills, and reaching zero restores the highlight
            // so the next press counts as fresh again.
            _progressBar.fillAmount -= deltaTime / FillTime;
            if (_progressBar.fillAmount <= 0f)
            {
                ToggleFillEffect (false);
            }
        }

        private void ToggleFillEffect (bool status)
        {
            _highlightEffect.SetActive (!status);
            _fillEffect.SetActive (status);
        }

        public void OnPointerDown (PointerEventData eventData)
        {
            _filling = true;
        }


        public void OnPointerUp (PointerEventData eventData)
        {
            _filling = false;
        }

        private void FinishFilling ()
        {
            // _finished is set first so Update stops touching the bar, and listeners are told
            // before the effects switch over.
            _finished = true;
            FingerprintTaken ();
            _highlightEffect.SetActive (false);
            _fillEffect.SetActive (false);
            _fingerprintTakenEffect.SetActive (true);
        }

        private IEnumerator FingerprintTakenAnimationCoroutine (Vector3 destination)
        {
            RectTransform rectTrans = GetComponent<RectTransform> ();
            HOTween.To (rectTrans, FingerprintTakenAnimationTime, new TweenParms ().Prop ("localScale", Vector3.one * FingerprintTakenAnimationEndScale));
            Tweener tween = HOTween.To (rectTrans, FingerprintTakenAnimationTime, new TweenParms ().Prop ("position", destination));
            AlsanorDebug.LogWarning (rectTrans.position, destination);
            // Only the position tween is awaited; the scale tween has the same duration, so both
            // end together before the event fires and the object hides.
            while (!tween.isComplete)
            {
                yield return null;
            }
            FingerprintTakenAnimationFinished ();
            gameObject.SetActive (false);
        }
    }
}
