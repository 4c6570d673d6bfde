/*
 * Runs the hidden-object scene's click handling and its found-item effects. While input is on,
 * each Update checks for a click: clicks on UI elements are ignored, a raycast against the Game
 * layer reports a hit item's parent object through ItemFoundInViewSignal, and a click that hits
 * too little plays a miss effect and raises MissedClickSignal. Found items run a pooled animation
 * as a coroutine. For clues, the coroutine raises extra signals between the popup and the tween
 * and can be cut short by SkipClueFoundEffect. The view also builds background sprite layers,
 * plays reward animations and places hint effects scaled to the screen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.HiddenGame.Views.Common;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using strange.extensions.signal.impl;
using Alsanor.UguiExtensions.SpriteLibrary;
using UnityEngine.EventSystems;
using Alsanor.HiddenGame.Constants;


namespace Alsanor.HiddenGame.Views.HOScene
{
    /// <summary>
    ///   HOSceneView
    /// </summary>
    public class HOSceneView : BaseView
    {
        #region Constants

        /// <summary>
        /// Pool key used to fetch the item-found animation object from PoolManager.
        /// </summary>
        private const string ITEM_FOUND_ANIMATION_PREFAB = "ItemFoundAnimation";
        /// <summary>
        /// Prefix for keys in the reward icon library; the rest of the key is a lowercased
        /// PlayerItem name.
        /// </summary>
        private const string ICON_PREFIX = "icon_";

        #endregion

        #region Private data & properties
        [SerializeField]
        private GameObject _hintPrefab;
        [SerializeField]
        private Camera     _camera;
        [SerializeField]
        private Camera     _uiCamera;
        [SerializeField]
        private HORandomRewardFoundAnimation _randomRewardAniamtion;
        [SerializeField]
        private MissedClickAnimation _missedClickAnimation;
        [SerializeField]
        private SpriteLibrary        _rewardIconLibrary;


        private EventSystem eventSystem
        {
            get
            {
                return EventSystem.current;
            }
        }
        #endregion

        #region Public data

        /// <summary>
        /// Set by the mediator on pause, start and end; while false, ProcessFindInput ignores every
        /// click.
        /// </summary>
        public bool IsInputEnabled;
        public readonly Signal<GameObject> ItemFoundInViewSignal = new Signal<GameObject>();
        public readonly Signal<HOItemFoundAnimationInfo, System.Action<string>> CluePopupFinishedSignal = new Signal<HOItemFoundAnimationInfo, System.Action<string>>();
        public readonly Signal ClueTweenFinishedSignal = new Signal();
        public readonly Signal MissedClickSignal = new Signal();
        #endregion

        #region Private methods
        /// <summary>
        /// Declared but not read by any of the methods shown here.
        /// </summary>
        private UnityEngine.UI.GraphicRaycaster graphicRaycaster;
        LayerMask gameLayerMask;
        private int ignoreRayCastLayer;
        private int backgroundLayer;

        public override void Init()
        {
            // Converts the Game layer number into a one-bit mask; for example, layer 8 gives 256,
            // so raycasts only report colliders on that layer.
            gameLayerMask = 1 << LayerMask.NameToLayer("Game");
            // Background sprites are put on this layer, which is outside the Game mask, so clicks
            // never hit them.
            backgroundLayer = LayerMask.NameToLayer("GameBackground");
            ignoreRayCastLayer = LayerMask.NameToLayer("Ignore Raycast");
        }
        // Update is called once per frame
        protected override void Update()
        {
            ProcessFindInput();
        }

        public void AddEnvironmentLayer(LayerLayout environmentLayer, Sprite backgroundSprite)
        {
            // Each environment layer becomes its own child object with a SpriteRenderer on it.
            var background = transform.CreateEmptyChildGameObject();
            background.name = backgroundSprite.name;
            background.layer = backgroundLayer;

            var sr = background.AddComponent<SpriteRenderer>();
            sr.sprite = backgroundSprite;
            // The layout's Depth sets the draw order within the background sorting layer; higher
            // values draw on top.
            sr.sortingOrder = environmentLayer.Depth;
            sr.sortingLayerID = GameConstants.BACKGROUND_SORTING_LAYER;
            background.transform.localPosition = environmentLayer.Origin;
        }

        private bool _clueFoundAnimationSkipped;

        #endregion

        #region Private methods

        private void ProcessFindInput()
        {
            if (!IsInputEnabled)
                return;

            if (Input.GetButtonDown("Fire1"))
            {
                // A click over any UI element, other than ones on the Ignore Raycast layer, is not
                // treated as a search click.
                if(HitUiElement)
                    return;

                // A zero direction turns the cast into a point test at the click's world position,
                // limited to the Game layer.
                var hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 1.0f, gameLayerMask);

                // Only more than one hit counts as a possible find, and the loop below skips the
                // collider named "HOScene". Zero or one hit counts as a miss.
                if (hits.Length > 1)
                {
                    RaycastHit2D rayCastHit = new RaycastHit2D();

                    foreach(RaycastHit2D hit in hits)
                    {
                        // Takes the first hit that is not the scene's own collider.
                        if(hit.collider.name != "HOScene")
                        {
                            rayCastHit = hit;
                            break;
                        }
                    }

                    // If every hit was the scene collider, nothing is dispatched, and no miss is
                    // reported either. Colliders switched off by the mediator are skipped by the
                    // enabled check.
                    if (rayCastHit.collider != null && rayCastHit.collider.enabled)
                    {
                        // Dispatches the parent object, the same object the mediator later finds
                        // through the container's collider.
                        ItemFoundInViewSignal.Dispatch(rayCastHit.collider.transform.parent.gameObject);
                    }
                }
                else
                {
                    // The miss effect is placed using the UI camera, while hit testing uses the
                    // main camera.
                    PlayMissedClickAnimation(_uiCamera.ScreenToWorldPoint(Input.mousePosition));
                    MissedClickSignal.Dispatch();
                }
            }
        }

        private bool HitUiElement
        { 
            get 
            {
                var raycastResults = new List<RaycastResult>();
                var pointerEventData = new PointerEventData(eventSystem);
                pointerEventData.position = Input.mousePosition;
                eventSystem.RaycastAll(pointerEventData, raycastResults);

                return raycastResults.Any(r => r.gameObject.layer != ignoreRayCastLayer);
            }
        }

        internal void PlayRandomRewardAnimation (HOItemFoundAnimationInfo info, bool isFilePart)
        {
            // File-part rewards use the library icon stored under "icon_" plus the lowercased enum
            // name. Other rewards pass null, so the animation keeps its default sprite.
            var spriteToUse = isFilePart ? _rewardIconLibrary[ICON_PREFIX + PlayerItem.FilePart.ToString().ToLower()] : null;
            _randomRewardAniamtion.Play(info, spriteToUse);
        }

        internal void PlayItemFoundAnimation(HOItemFoundAnimationInfo info, System.Action<string> callback)
        {
            // The animation object comes from a pool and is handed back through Release when its
            // coroutine ends.
            var animation = PoolManager.Get<HOItemFoundAnimation>(ITEM_FOUND_ANIMATION_PREFAB);

            animation.Setup(info);
            if (info.clue == null)
            {
                StartCoroutine(ItemFoundRoutine(animation, info, callback));
            }
            else
            {
                StartCoroutine(ClueFoundRoutine(animation, info, callback));
            }
        }

        /// <summary>
        /// Runs the popup and then the tween in order, reports the item id through the callback,
        /// and only then returns the object to the pool.
        /// </summary>
        private IEnumerator ItemFoundRoutine(HOItemFoundAnimation animation, HOItemFoundAnimationInfo info, System.Action<string> callback)
        {
            yield return StartCoroutine(animation.AnimationPopupRoutine(info));
            yield return StartCoroutine(animation.AnimationTweenRoutine(info));
            callback.Invoke(info.ho.Id);
            animation.gameObject.Release();
        }

        /// <summary>
        /// The callback is not called here; it goes out with CluePopupFinishedSignal, and the
        /// mediator forwards it to HOSetupClueFoundEffectSignal.
        /// </summary>
        private IEnumerator ClueFoundRoutine(HOItemFoundAnimation animation, HOItemFoundAnimationInfo info, System.Action<string> callback)
        {
            // The skip flag is shared by the whole view and cleared at the start of each clue
            // routine, so a skip requested earlier does not cut this one short.
            _clueFoundAnimationSkipped = false;
            StartCoroutine(animation.AnimationPopupRoutine(info));

            while (animation.IsPlaying())
            {
                yield return null;
            }
            CluePopupFinishedSignal.Dispatch(info, callback);

            // Waits on the legacy Animation component after the popup ends, until it stops or a
            // skip is requested; it is then stopped either way.
            while (animation.animation.isPlaying && !_clueFoundAnimationSkipped)
            {
                yield return null;
            }
            animation.animation.Stop();

            StartCoroutine(animation.AnimationTweenRoutine(info));

            // A skip ends this wait too, so ClueTweenFinishedSignal can be raised while the tween
            // is still running.
            while (animation.IsPlaying() && !_clueFoundAnimationSkipped)
            {
                yield return null;
            }
            ClueTweenFinishedSignal.Dispatch();

            animation.gameObject.Release();
        }

        /// <summary>
        /// Called through the mediator's HOSkipClueFoundEffectSignal handler.
        /// </summary>
        public void SkipClueFoundEffect()
        {
            _clueFoundAnimationSkipped = true;
        }

        private void PlayMissedClickAnimation(Vector2 position)
        {
            _missedClickAnimation.PlayAnimation(position);
        }

        internal void ShowHintAt(Vector2 location)
        {
            var hint = Instantiate(_hintPrefab) as GameObject;
            hint.transform.parent = transform;
            hint.transform.localPosition = location;
            // Multiplies the hint's particle size, so the effect's on-screen size depends on the
            // screen and camera.
            hint.particleSystem.startSize *= ParticleScale();
        }

        internal float ParticleScale()
        {
            // Pixels per world unit: for example, a screen height of 1080 with an orthographic
            // size of 540 gives 1.
            float scale = Screen.height / (Camera.main.orthographicSize * 2.000f);
            // Halves the scale on screens of 260 dpi or more, so 1 becomes 0.5.
            scale /= Screen.dpi >= 260 ? 2.0f : 1.0f;
            return scale;
        }
        #endregion
    }
}
