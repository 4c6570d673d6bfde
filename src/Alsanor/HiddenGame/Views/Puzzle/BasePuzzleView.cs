/*
 * Generic base for puzzle screens: it hides itself on start, builds background and layer images
 * from a puzzle config scaled by scaleFactor, and waits a timed pause before reporting completion.
 * Subclasses implement SetupPuzzleView, and they must assign scaleFactor before calling
 * SetBackground or CreateGameObjectAndAttachImage, because both multiply by it. ShowPuzzle
 * switches the view and the background container together, so the container can sit outside this
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Views.Common;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public abstract class BasePuzzleView<TPuzzleConfig> : BaseView where TPuzzleConfig : PuzzleConfig
    {
        [SerializeField]
        protected Transform BackgroundContainer;
        [SerializeField]
        protected Image backgroundImage;

        [SerializeField]
        private float _completePauseDuration = 2f;
        /// <summary>
        /// Uniform scale for created layer images and their origins. It stays zero until a subclass
        /// sets it.
        /// </summary>
        protected float scaleFactor;

        protected override void Start()
        {
            base.Start();
            ShowPuzzle(false);
        }

        public virtual void ShowPuzzle(bool status)
        {
            gameObject.SetActive(status);
            BackgroundContainer.gameObject.SetActive(status);
        }

        public virtual void StartPuzzle()
        {
        }

        public virtual void ShowFinishedPuzzle(Action callback)
        {
            // Taps are turned off first, so no input reaches the puzzle during the pause before
            // the callback runs.
            TapEnabled = false;
            StartCoroutine(ShowFinishedPuzzleCoroutine(callback));
        }

        private IEnumerator ShowFinishedPuzzleCoroutine(Action callback)
        {
            yield return new WaitForSeconds(_completePauseDuration);
            callback.Invoke();
        }

        public abstract void SetupPuzzleView(TPuzzleConfig config, Dictionary<string, Sprite> sprites, float scaleFactor);

        protected void SetBackground(PuzzleConfig config, Dictionary<string, Sprite> sprites, Transform container = null)
        {
            // When the config has layers, the container's own Image is hidden and one child image
            // is created per layer. Otherwise only the serialized backgroundImage is rescaled.
            if (!config.Backgrounds.IsNullOrEmptyList())
            {
                Transform containerTransform = container ?? BackgroundContainer;
                Image containerImage = containerTransform.GetComponent<Image>();
                if (containerImage != null)
                {
                    containerImage.enabled = false;
                }
                foreach (LayerLayout background in config.Backgrounds)
                {
                    CreateGameObjectAndAttachImage(background, sprites, containerTransform);
                }
            }
            else
            {
                backgroundImage.rectTransform.localScale = Vector3.one * scaleFactor;
            }
        }

        protected Image CreateGameObjectAndAttachImage(LayerLayout layer, Dictionary<string, Sprite> sprites, Transform transform)
        {
            GameObject go = transform.CreateEmptyChildGameObject();
            go.name = layer.Id;

            Image image = go.AddComponent<Image>();
            // Throws when sprites has no entry for the layer id, so the dictionary must hold every
            // layer the config lists.
            image.sprite = sprites[layer.Id];
            image.SetRealNativeSize();
            image.transform.localScale = Vector3.one * scaleFactor;

            // Origin is in unscaled layout units. For example, origin (100, 50) with scaleFactor
            // 0.5 lands at (50, 25).
            go.transform.localPosition = layer.Origin * scaleFactor;
            return image;
        }
    }
}
