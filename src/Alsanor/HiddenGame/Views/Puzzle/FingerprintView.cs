/*
 * Shows the target fingerprint as four masked quadrant images and steps a highlight frame through
 * them one at a time. SelectNext is accepted only in Idle and puts the view in Hiding: the current
 * part, if any, loses its mask and shrinks back while a correct-effect copy plays over it. Update
 * waits for that part's animation to stop, dispatches MoveNextSignal and advances _selected. It
 * then shows the next part (Showing, then Idle when its animation ends) or goes Idle after the
 * last part. Callers read State to ignore input while parts are animating.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class FingerprintView : View
    {
        public enum FingerprintState
        {
            Idle,
            Showing,
            Hiding
        }

        private const string ANIMATION_SCALE_UP_DOWN = "ScaleUpDown";

        private const string ANIMATION_FADE_IN_OUT = "FadeInOut";

        private const string ANIMATION_FADE_IN = "FadeIn";

        private const string ALPHA_TEX = "_AlphaTex";

        /// <summary>
        /// Index of the highlighted part. It is -1 before the first SelectNext and equals the part
        /// count after the last.
        /// </summary>
        private int _selected = -1;

        public FingerprintState State;

        [SerializeField]
        private Image[] _parts;

        [SerializeField]
        private Image _frame;

        [SerializeField]
        private Material _alphaMaskMaterial;

        [SerializeField]
        private GameObject _correctEffect;

        [SerializeField]
        private Image _correctEffectImage;

        private bool _successEffectPlaying;

        public Signal MoveNextSignal = new Signal();

        /// <summary>
        /// Returns zero when nothing is highlighted, so drop distance checks then measure from the
        /// origin.
        /// </summary>
        public Vector3 CurrentFingerprintPartPosition
        {
            get { return _selected >= 0 && _selected < _parts.Length ? _parts[_selected].transform.position : Vector3.zero; }
        }

        public void SetupFingerprint(Sprite[] sprites, Sprite alphaMask)
        {
            for (int i = 0; i < _parts.Length; i++)
            {
                Image part = _parts[i];
                part.sprite = sprites[i];
                // Each part gets its own material copy, so its alpha texture scale and offset
                // don't change the other parts.
                part.material = new Material(_alphaMaskMaterial);
                part.material.SetTexture(ALPHA_TEX, alphaMask.texture);

                Rect texRect = part.sprite.textureRect;
                Rect alphaTexRect = alphaMask.textureRect;

                // Scale and offset map a part's sprite UV onto one quadrant of the mask sprite's
                // rect. a and d scale to half the mask rect, and b and c shift so the sprite
                // rect's corner lands on the mask rect's corner. Then (i % 2) picks the right half
                // and (1 - i / 2) picks the upper half. With both sprites filling their textures,
                // i = 3 gives scale (0.5, 0.5) and offset (0.5, 0), the bottom-right quadrant; i =
                // 0 gives offset (0, 0.5), the top-left.
                float a = 0.5f * alphaTexRect.width / alphaMask.texture.width * part.sprite.texture.width / texRect.width;
                float d = 0.5f * alphaTexRect.height / alphaMask.texture.height * part.sprite.texture.height / texRect.height;
                float b = -(texRect.x / part.sprite.texture.width) * a + alphaTexRect.x / alphaMask.texture.width + (i % 2) * 0.5f * alphaTexRect.width / alphaMask.texture.width;
                float c = -(texRect.y / part.sprite.texture.height) * d + alphaTexRect.y / alphaMask.texture.height + (1 - i / 2) * 0.5f * alphaTexRect.height / alphaMask.texture.height;

                part.material.SetTextureScale(ALPHA_TEX, new Vector2(a, d));
                part.material.SetTextureOffset(ALPHA_TEX, new Vector2(b, c));
            }
        }

        public void SelectNext()
        {
            if (State != FingerprintState.Idle)
            {
                return;
            }

            State = FingerprintState.Hiding;
            if (_selected >= 0 && _selected < _parts.Length)
            {
                // Clearing the material shows the solved part unmasked.
                _parts[_selected].material = null;
                _parts[_selected].animation.PlayBackwards(ANIMATION_SCALE_UP_DOWN);

                _frame.animation.PlayBackwards(ANIMATION_FADE_IN_OUT);
                _frame.animation.BlendBackwards(ANIMATION_SCALE_UP_DOWN);

                _correctEffectImage.sprite = _parts[_selected].sprite;

                RectTransform correctEffectRectTransform = _correctEffect.GetComponent<RectTransform>();
                correctEffectRectTransform.anchoredPosition = _parts[_selected].rectTransform.anchoredPosition;
                correctEffectRectTransform.SetAsLastSibling();

                _correctEffect.SetActive(true);
                _correctEffect.animation.Play();
                _successEffectPlaying = true;
            }
        }

        private void Update()
        {
            if (_successEffectPlaying && !_correctEffect.animation.isPlaying)
            {
                _correctEffect.SetActive(false);
            }

            // All parts are done, so there is nothing more to animate.
            if (_selected >= _parts.Length)
            {
                return;
            }

            // With _selected at -1 there is no animation to wait for, so the first SelectNext
            // advances on the next frame.
            if (State == FingerprintState.Hiding && (_selected < 0 || !_parts[_selected].animation.isPlaying))
            {
                // Dispatched before the index moves, on every advance including the first. A
                // listener subscribed only after the last correct answer therefore sees it once,
                // when the last part finishes hiding.
                MoveNextSignal.Dispatch();
                ++_selected;
                if (_selected < _parts.Length)
                {
                    State = FingerprintState.Showing;
                    _frame.rectTransform.SetAsLastSibling();
                    _frame.rectTransform.position = _parts[_selected].rectTransform.position;

                    // The part is raised above the frame, which was moved to the top just before.
                    // Then the part and the frame scale and fade in together.
                    _parts[_selected].rectTransform.SetAsLastSibling();
                    _parts[_selected].animation.Play(ANIMATION_SCALE_UP_DOWN);
                    _parts[_selected].animation.Blend(ANIMATION_FADE_IN, 1, 0);

                    _frame.animation.Play(ANIMATION_FADE_IN_OUT);
                    _frame.animation.Blend(ANIMATION_SCALE_UP_DOWN, 1, 0);
                }
                else
                {
                    State = FingerprintState.Idle;
                }
            }
            else if (State == FingerprintState.Showing && !_parts[_selected].animation.isPlaying)
            {
                State = FingerprintState.Idle;
            }
        }
    }
}
