/*
 * One draggable fingerprint tile. Setup assigns its sprite and id, and on the first setup the tile
 * clones itself into an inert thumbnail that follows the pointer while dragged. Pointer down
 * raises OnDown with this part and pointer up raises OnDown with null; the owning puzzle view uses
 * this to tell a pick-up from a drop. The tile also plays, and later hides, a short
 * incorrect-answer animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class FingerprintPartView : View
    {
        [SerializeField, Range(0f, 1f)]
        private float _bgAlpha = 0.3f;

        [SerializeField]
        private Image _image;

        [SerializeField]
        private GameObject _incorrectEffect;

        /// <summary>
        /// Drag copy that shares this part's parent. It is created once and reused across later
        /// setups.
        /// </summary>
        private FingerprintPartView _thumb;

        private bool _playingIncorrectEffect;

        private bool _listenersAdded;

        public int Id { get; private set; }

        public event Action<FingerprintPartView> OnDown = (a) => { };

        public void SetupFingerprintPart(Sprite sprite, int id)
        {
            _image.sprite = sprite;
            Id = id;
            if (_thumb == null)
            {
                // The clone is deactivated, its component disabled and its effect and
                // PointerListener destroyed. It shows the sprite without reacting to input or
                // running its own Update.
                GameObject thumb = (GameObject)Instantiate(gameObject);
                thumb.SetActive(false);
                _thumb = thumb.GetComponent<FingerprintPartView>();
                _thumb.enabled = false;
                Destroy(_thumb._incorrectEffect.gameObject);
                Destroy(_thumb.GetComponent<PointerListener>());

                RectTransform rectTransform = _thumb.GetComponent<RectTransform>();
                rectTransform.parent = transform.parent;
                rectTransform.localScale = new Vector3(1, 1, 1);
                rectTransform.localPosition = Vector3.zero;
                // Sets sizeDelta from the anchor spread; for example, anchors 0 to 1 give (1, 1).
                rectTransform.sizeDelta = new Vector2(
                    rectTransform.anchorMax.x - rectTransform.anchorMin.x,
                    rectTransform.anchorMax.y - rectTransform.anchorMin.y);
            }

            // Runs on every setup, so the thumbnail always matches the current sprite.
            _thumb._image.sprite = sprite;

            // Setup runs again for each new file, so this flag keeps the listeners from being
            // added more than once and firing repeated events.
            if (!_listenersAdded)
            {
                _listenersAdded = true;
                PointerListener listener = GetComponent<PointerListener>();
                listener.onDown.AddListener(a => OnDown(this));
                listener.onUp.AddListener(a => OnDown(null));
            }
        }

        public void SwitchThumbnail(bool on)
        {
            Color c = _image.color;
            // While dragging, the original stays in place at _bgAlpha opacity and the thumbnail is
            // shown.
            c.a = on ? _bgAlpha : 1f;
            _image.color = c;

            _thumb.gameObject.SetActive(on);
        }

        public void UpdateThumbPosition(Vector2 position)
        {
            RectTransform rectTransform = _thumb.GetComponent<RectTransform>();
            rectTransform.position = position;
	        // The position is set in world space, then local z is zeroed so the thumbnail stays
	        // flat in its parent's plane.
	        rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y, 0);
        }

        public void PlayIncorrectEffect()
        {
            _incorrectEffect.SetActive(true);
            _incorrectEffect.animation.Play();
            _playingIncorrectEffect = true;
        }

        private void Update()
        {
            // Hides the effect once its animation has stopped.
            if (_playingIncorrectEffect && !_incorrectEffect.animation.isPlaying)
            {
                _incorrectEffect.SetActive(false);
            }
        }
    }
}
