/*
 * Drives a dialogue screen: it shows the current line through a TextRevealer, swaps between the
 * plain text panel and the option buttons, places speakers and a speaker indicator, and builds a
 * layered background that is scaled and shifted toward whoever speaks. User input leaves only
 * through signals: option clicks send their index on OptionsSignal, the skip button sends
 * SkippedSignal and a finished reveal sends FinishedTextRevealSignal. Init must run before use
 * because it wires the buttons and the speaker group's move events, which OnDestroy unhooks again.
 * ShowNextLine sets the text component that ForceFinishRevealing later acts on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Alsanor.HiddenGame.Android;
using Alsanor.HiddenGame.Model.Characters;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Views.Common;
using Alsanor.UguiExtensions.Localization;
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Views.Dialogues
{
    public class DialogueSceneView : BaseView
    {
        [SerializeField]
        private CharacterGroupView _speakerGroup;
        [SerializeField]
        private Image _clueImage;
        [SerializeField]
        private Image _speakerIndicator;
        [SerializeField]
        private Text _text;
        [SerializeField]
        private Button[] _optionButtons;
        [SerializeField]
        private Button _skipButton;

        [SerializeField]
        private Text _textOptions;

        [SerializeField]
        private Canvas _canvas;

        [SerializeField]
        private Image _bgOverlay;

        [SerializeField]
        private RectTransform _backgroundContainer;
        [SerializeField]
        private float _tweenTime = 0.75f;
        /// <summary>
        /// Camera shifted by MoveBackgroundCam; its aspect and orthographic size decide how far it
        /// moves.
        /// </summary>
        public Camera _backgroundCam;
        public GameObject _bgCoverImage;

        public Signal SkippedSignal = new Signal();

        public Signal<int> OptionsSignal = new Signal<int>();
        public Signal FinishedTextRevealSignal = new Signal();

        /// <summary>
        /// Text component that received the latest line, set by ShowNextLine; ForceFinishRevealing
        /// needs it set first.
        /// </summary>
        private Text _currentTextComponent;

        public Action OnMovedCharacterIn;
        public Action OnMovedCharacterOut;

        public bool ToggleSkipButton
        {
            set { _skipButton.gameObject.SetActive(value); }
        }

        /// <summary>
        /// The first option button's parent is taken as the whole options panel, so the array needs
        /// at least one button.
        /// </summary>
        private GameObject _optionButtonsPanel
        {
            get { return _optionButtons[0].transform.parent.gameObject; }
        }

        private GameObject _textPanel
        {
            get { return _text.transform.parent.gameObject; }
        }

        public override void Init()
        {
            for (int i = 0; i < _optionButtons.Length; i++)
            {
                // sucks, but i cant use the param
                int optionIndex = i;
                // Each lambda captures its own copy of the index; capturing i directly would give
                // every button the loop's final value, _optionButtons.Length.
                _optionButtons[i].onClick.AddListener(() => HandleOptionsButton(optionIndex));
            }

            _skipButton.onClick.AddListener(HandleSkipButton);

            _speakerGroup.OnMovedCharacterIn += HandleMovedCharacterIn;
            _speakerGroup.OnMovedCharacterOut += HandleMovedCharacterOut;
        }

        protected override void OnDestroy()
        {
            for (int i = 0; i < _optionButtons.Length; i++)
            {
                _optionButtons[i].onClick.RemoveAllListeners();
            }

            _skipButton.onClick.RemoveListener(HandleSkipButton);

            _speakerGroup.OnMovedCharacterIn -= HandleMovedCharacterIn;
            _speakerGroup.OnMovedCharacterOut -= HandleMovedCharacterOut;

            ProgressSpinner.RemoveSuppressor(gameObject);

            base.OnDestroy();
        }

        private void HandleOptionsButton(int optionIndex)
        {
            OptionsSignal.Dispatch(optionIndex);
        }

        private void HandleSkipButton()
        {
            SkippedSignal.Dispatch();
        }

        public void ShowNextLine(string text)
        {
            // Lines go to the options text while the options panel is visible in the hierarchy,
            // otherwise to the main text panel.
            _currentTextComponent = _optionButtonsPanel.activeInHierarchy ? _textOptions : _text;
            _currentTextComponent.text = text;
            _currentTextComponent.GetComponent<TextRevealer>().Text = text;
            // Assigned, not added, so each new line replaces the previous completion handler.
            _currentTextComponent.GetComponent<TextRevealer>().Finished = () => FinishedTextRevealSignal.Dispatch();
        }

        public void ShowOptions(List<string> options)
        {
            // With no options the panel hides and the text panel shows. Example: two options and
            // three buttons show and label buttons 0 and 1 and hide button 2; options beyond the
            // button count are dropped.
            _optionButtonsPanel.SetActive(options.Count > 0);
            _textPanel.SetActive(!_optionButtonsPanel.activeInHierarchy);
            for (int i = 0; i < _optionButtons.Length; i++)
            {
                _optionButtons[i].gameObject.SetActive(i < options.Count);
                if (i < options.Count)
                {
                    _optionButtons[i].GetLabel().text = options[i];
                }
            }
        }

        public void ShowSpeakers(Speaker[] speakers, Speaker activeSpeaker, CharacterData[] characterDatas,
                                 bool[] needsAnimation, DialogueEffect effect, bool isBundledEpisode)
        {
            // The indicator is hidden when no one speaks; its move and the camera move are handed
            // to SetSpeakers as a callback.
            _speakerIndicator.gameObject.SetActive(activeSpeaker != null);

            _speakerGroup.SetSpeakers(speakers, characterDatas, isBundledEpisode, needsAnimation, () => MoveSpeakerIndicatorAndBackgroundCam(activeSpeaker, effect));
        }

        private void MoveSpeakerIndicatorAndBackgroundCam(Speaker activeSpeaker, DialogueEffect effect)
        {
            if (activeSpeaker == null)
                return;

            // Keeps the indicator's y and takes x from the active speaker's position in the group.
            var targetPos = _speakerIndicator.rectTransform.anchoredPosition.ReplaceX(_speakerGroup.GetSpeakerXPosition(activeSpeaker.Id));
            // The tween runs only if the indicator object itself is active; the camera still moves
            // either way.
            if (_speakerIndicator.gameObject.activeSelf)
            {
                HOTween.To(_speakerIndicator.rectTransform, _tweenTime, new TweenParms().Prop("anchoredPosition", targetPos));
            }

            // A speaker left of the anchor (negative x) moves the background view to the left.
            MoveBackgroundCam(targetPos.x < 0);

            if (effect == DialogueEffect.Shake)
            {
                // Needs a DialogueShakeAnimation on this same object.
                this.GetComponent<DialogueShakeAnimation>().Play();
            }
        }

        private void MoveBackgroundCam(bool isLeft)
        {
            Vector3 pos = _backgroundCam.transform.localPosition;
            // The view's width in world units; half of it is the shift. Example: aspect 1.5 and
            // size 5 give a width of 15, so the camera sits at x = -7.5 or 7.5.
            float dist = _backgroundCam.aspect * _backgroundCam.orthographicSize * 2.0f;
            pos.x = isLeft ? -dist : dist;
            pos.x /= 2f;
            _backgroundCam.transform.localPosition = pos;

            // move the containerBG as well
            float distContainerBG =
                (_canvas.GetComponent<CanvasScaler>().referenceResolution.x / (_backgroundContainer.transform.parent.localScale.x) / 2f);
            // Dividing by the parent scale keeps the shift at half the reference width on screen.
            // Example: reference 1024 and parent scale 0.5 give 1024 local units.
            _backgroundContainer.anchoredPosition = _backgroundContainer.anchoredPosition.ReplaceX(isLeft ? -distContainerBG : distContainerBG);
        }

        public void ShowClue(Sprite clueSprite)
        {
            // A null sprite hides the clue's parent.
            _clueImage.transform.parent.gameObject.SetActive((clueSprite != null));
            _clueImage.sprite = clueSprite;
        }

        public void ForceFinishRevealing()
        {
            _currentTextComponent.GetComponent<TextRevealer>().ForceFinish();
        }

        public void SetSceneBackground(List<LayerSprite> backgroundSprites)
        {
            // A null or empty list leaves the background and its scale untouched.
            if (!backgroundSprites.IsNullOrEmptyList())
            {
                int index = 0;
                foreach (LayerSprite layerSprite in backgroundSprites)
                {
                    // Each layer becomes a child image named background0, background1 and so on,
                    // placed at its layer origin.
                    GameObject go = _backgroundContainer.CreateEmptyChildGameObject();
                    go.name = "background" + index++;
                    Image img = go.AddComponent<Image>();
                    img.sprite = layerSprite.Sprite;
                    img.SetRealNativeSize();
                    go.transform.localPosition = layerSprite.Layer.Origin;
                }

                // The scale below is multiplied, not set, so each call compounds on the previous
                // scale.
                float frontX = _canvas.GetComponent<CanvasScaler>().referenceResolution.x;
                // Scales the background so half of its total width fills the reference width.
                // Example: reference 1024 and background 4096 wide multiply the scale by 0.5.
                _backgroundContainer.transform.parent.localScale *= (frontX * 2f) / backgroundSprites.GetSize().x;
            }
        }

        public void HideCoverImage()
        {
            _bgCoverImage.SetActive(false);
        }

        public void SwitchSceneBackground()
        {
            // Flips the container's vertical offset, so two calls return it to where it was.
            _backgroundContainer.anchoredPosition = new Vector2(_backgroundContainer.anchoredPosition.x,
                _backgroundContainer.anchoredPosition.y * -1);
        }

        public void MoveCharactersOut(Action completed)
        {
            // OnMovedCharacterOut fires at once, not when the animation ends; completed runs only
            // after it.
            StartCoroutine(RunMoveCharactersOutAnimation(completed));

            HandleMovedCharacterOut();
        }

        private IEnumerator<object> RunMoveCharactersOutAnimation(Action completed)
        {
            // Uses the legacy Animation component on this object and polls once a frame until it
            // stops playing.
            animation.Play();
            while (animation.isPlaying)
            {
                yield return null;
            }

            completed();
        }

        private void HandleMovedCharacterOut()
        {
            if (OnMovedCharacterOut != null)
            {
                OnMovedCharacterOut();
            }
        }

        private void HandleMovedCharacterIn()
        {
            if (OnMovedCharacterIn != null)
            {
                OnMovedCharacterIn();
            }
        }
    }
}
