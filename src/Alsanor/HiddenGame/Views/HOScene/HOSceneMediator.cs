/*
 * Wires the hidden-object scene view to the game's signals and keeps the shared scene data in step
 * with it. On registration it hides the view and subscribes to the scene-wide signals and to the
 * view's own signals. A setup signal parents the tagged scene root under the view, shows only the
 * listed hidden objects and attaches their colliders to the model, then scales the scene and
 * builds its background layers. A start signal reveals the view and enables input, and an end
 * signal disables input. Clicks reported by the view become item-found or missed-click signals,
 * and the found-item and reward animations use the object stored in `foundObject`.
 */
using System.Linq;
using strange.extensions.mediation.impl;
using UnityEngine;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Views.HOScene
{
    /// <summary>
    ///   HOSceneMediator
    /// </summary>
    public class HOSceneMediator : Mediator
    {
        private HOHudView _hudView;
        /// <summary>
        /// Root object of the most recently found item. HOItemGotFound sets it from a click and
        /// PlayItemFoundAnimation sets it from the container's collider; PlayRandomRewardAnimation
        /// reads sprites from it, so one of those two must run before it.
        /// </summary>
        private GameObject foundObject;

        /// <summary>
        /// Finds the scene's HOHudView on first use and caches it. A destroyed view counts as false
        /// in Unity's truth test, so a destroyed cache triggers a new search; the result is null if
        /// no HUD exists.
        /// </summary>
        private HOHudView hudView
        {
            get
            {
                if(!_hudView)
                {
                    _hudView=Object.FindObjectOfType<HOHudView>();
                }
                return _hudView;
            }
        }

        /// <summary>
        /// Injected HOSceneSetupSignal
        /// </summary>
        [Inject]
        public HOSceneSetupSignal HOSceneSetupSignal { get; set; }

        /// <summary>
        /// Injected HOItemFoundSignal
        /// </summary>
        [Inject]
        public HOItemFoundSignal HOItemFoundSignal { get; set; }

        /// <summary>
        /// Injected HOSetupClueFoundEffectSignal
        /// </summary>
        [Inject]
        public HOSetupClueFoundEffectSignal HOSetupClueFoundEffectSignal { get; set; }

        /// <summary>
        /// Injected HOShowClueFoundPopupSignal
        /// </summary>
        [Inject]
        public HOShowClueFoundPopupSignal HOShowClueFoundPopupSignal { get; set; }

        /// <summary>
        /// Injected HOSkipClueFoundEffectSignal
        /// </summary>
        [Inject]
        public HOSkipClueFoundEffectSignal HOSkipClueFoundEffectSignal { get; set; }

        /// <summary>
        /// Injected HOMissedClickSignal
        /// </summary>
        [Inject]
        public HOMissedClickSignal HOMissedClickSignal { get; set; }

        /// <summary>
        /// Injected HOShowHintForObjectSignal
        /// </summary>
        [Inject]
        public HOShowHintForObjectSignal HOShowHintForObjectSignal { get; set; }


        /// <summary>
        /// Injected HOGameModel
        /// </summary>
        [Inject]
        public HOGameModel HOGameModel { get; set; }

        /// <summary>
        /// Injected view
        /// </summary>
        [Inject]
        public HOSceneView View { get; set; }

        /// <summary>
        /// Injected HOPauseSignal
        /// </summary>
        [Inject]
        public HOPauseSignal HOPauseSignal { get; set; }

        /// <summary>
        /// Injected HOStartGameSignal
        /// </summary>
        [Inject]
        public HOStartGameSignal HOStartGameSignal { get; set; }

        /// <summary>
        /// Injected HOEndGameSignal
        /// </summary>
        [Inject]
        public HOEndGameSignal HOEndGameSignal { get; set; }

        /// <summary>
        /// Injected PlayItemFoundAnimationSignal
        /// </summary>
        [Inject]
        public PlayItemFoundAnimationSignal PlayItemFoundAnimationSignal { get; set; }

        /// <summary>
        /// Injected HOReplaceHiddenObjectSignal
        /// </summary>
        [Inject]
        public HOReplaceHiddenObjectSignal HOReplaceHiddenObjectSignal { get; set; }

        /// <summary>
        /// Injected PlayRandomRewardFoundAnimationSignal
        /// </summary>
        [Inject]
        public PlayRandomRewardFoundAnimationSignal PlayRandomRewardFoundAnimationSignal { get; set; }

        /// <summary>
        /// Injected HOClueFoundSignal
        /// </summary>
        [Inject]
        public HOClueFoundSignal HOClueFoundSignal { get; set; }

        public override void OnRegister()
        {
            // The view stays hidden until HandleStartGameModeSignal, so no input or rendering
            // happens during setup.
            View.gameObject.SetActive(false);
            // Init resolves the layer numbers used by the view's raycasts, so it must run before
            // the view's first Update.
            View.Init();

            HOSceneSetupSignal.AddListener(HOSceneSetup);
            HOStartGameSignal.AddListener(HandleStartGameModeSignal);
            HOEndGameSignal.AddListener(HandleEndGameModeSignal);
            HOShowHintForObjectSignal.AddListener(ShowHintForObject);
            HOSkipClueFoundEffectSignal.AddListener(SkipClueFoundEffect);

            View.ItemFoundInViewSignal.AddListener(HOItemGotFound);
            View.MissedClickSignal.AddListener(HandleMissedClickSignal);
            View.CluePopupFinishedSignal.AddListener(HandleCluePopupFinished);
            View.ClueTweenFinishedSignal.AddListener(HandleClueTweenFinished);

            HOPauseSignal.AddListener(HandleHOPauseSignal);

            PlayItemFoundAnimationSignal.AddListener(PlayItemFoundAnimation);
            PlayRandomRewardFoundAnimationSignal.AddListener (PlayRandomRewardAnimation);
        }

        public override void OnRemove()
        {
            // Removes every listener added in OnRegister. The one-shot handlers may already have
            // removed themselves, and removing them again here does no harm.
            HOSceneSetupSignal.RemoveListener(HOSceneSetup);
            HOStartGameSignal.RemoveListener(HandleStartGameModeSignal);
            HOEndGameSignal.RemoveListener(HandleEndGameModeSignal);
            HOShowHintForObjectSignal.RemoveListener(ShowHintForObject);
            HOSkipClueFoundEffectSignal.RemoveListener(SkipClueFoundEffect);
            View.ItemFoundInViewSignal.RemoveListener(HOItemGotFound);
            View.MissedClickSignal.RemoveListener(HandleMissedClickSignal);
            View.CluePopupFinishedSignal.RemoveListener(HandleCluePopupFinished);
            View.ClueTweenFinishedSignal.RemoveListener(HandleClueTweenFinished);

            HOPauseSignal.RemoveListener(HandleHOPauseSignal);

            PlayItemFoundAnimationSignal.RemoveListener(PlayItemFoundAnimation);
            PlayRandomRewardFoundAnimationSignal.RemoveListener (PlayRandomRewardAnimation);
        }

        private void HOSceneSetup()
        {
            // One-shot handler: it unsubscribes itself, so scene setup runs at most once per
            // mediator. Objects are set up before the background, which rescales the whole
            // transform they were just parented under.
            HOSceneSetupSignal.RemoveListener(HOSceneSetup);

            SetupHOSceneObjects();
            SetupHOSceneBackground();
        }

        private void HandleHOPauseSignal(bool status)
        {
            // Pausing turns off click processing in the view; unpausing turns it back on.
            View.IsInputEnabled = !status;
        }

        private void HandleStartGameModeSignal()
        {
            // One-shot handler. Cameras are activated before the view itself becomes active.
            HOStartGameSignal.RemoveListener(HandleStartGameModeSignal);

            EnableCameras();

            View.gameObject.SetActive(true);
            View.IsInputEnabled = true;
        }

        private void EnableCameras()
        {
            // Passing true also returns cameras on inactive objects, which is what lets this call
            // switch them on.
            var cameras = View.GetComponentsInChildren<Camera>(true);
            foreach(var hoCamera in cameras)
            {
                hoCamera.gameObject.SetActive(true);
            }
        }

        private void HandleEndGameModeSignal()
        {
            // One-shot handler: once the game ends, input stays off unless a pause signal with
            // false turns it back on.
            HOEndGameSignal.RemoveListener(HandleEndGameModeSignal);

            View.IsInputEnabled = false;
        }

        /// <summary>
        /// Forwards the view's miss to the game-wide HOMissedClickSignal.
        /// </summary>
        private void HandleMissedClickSignal()
        {
            HOMissedClickSignal.Dispatch();
        }

        private void HandleCluePopupFinished(HOItemFoundAnimationInfo info, System.Action<string> callback)
        {
            // Passes the clue animation's completion callback along unchanged, so whatever handles
            // HOSetupClueFoundEffectSignal decides when the found id is reported.
            HOSetupClueFoundEffectSignal.Dispatch(info, callback);
        }

        private void HandleClueTweenFinished()
        {
            HOShowClueFoundPopupSignal.Dispatch();
        }

        private void SkipClueFoundEffect()
        {
            View.SkipClueFoundEffect();
        }

        private void SetupHOSceneObjects()
        {
            var foundSceneObjectRoots = GameObject.FindGameObjectsWithTag("HO_SCENE_ROOT");
            // Uses the first non-null object tagged HO_SCENE_ROOT, or null if none exists; a null
            // root makes the next line throw inside the try block.
            var sceneRoot = foundSceneObjectRoots.FirstOrDefault(sr => sr != null);

            try
            {
                // Passing false keeps the root's local position, rotation and scale relative to
                // the view instead of its world placement.
                sceneRoot.transform.SetParent(View.gameObject.transform, false);

                foreach (Transform hoSceneObject in sceneRoot.transform)
                {
                    // Scene children are matched to containers by object name against the
                    // container Id; a child with no matching entry in HiddenObjectsToShow gets
                    // null here.
                    var hoContainer = HOGameModel.HiddenObjectsToShow.FirstOrDefault(ho => ho.Id == hoSceneObject.name);

                    if (hoSceneObject != null && hoSceneObject.gameObject)
                    {
                        var activeSceneObject = hoContainer != null;
                        // Children without a matching container are hidden, so only the objects
                        // chosen for this round appear.
                        hoSceneObject.gameObject.SetActive(activeSceneObject);
                        if (activeSceneObject)
                        {
                            hoContainer.Collider = GetCollider(hoSceneObject);
                            // Must follow the collider assignment, because the check disables
                            // hoContainer.Collider.
                            DeactivateColliderIfNotActiveObject(hoContainer, hoSceneObject);
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                // Rethrows with diagnostics: how many HOSceneMediator instances exist, whether a
                // scene root was found, and the original exception's stack trace, message and
                // source.
                throw new System.Exception(string.Format(
                    "HOSceneMediator Exception! #HOSceneMediator: {0}, sceneRoot existing: {1}, original exception: stacktrace: {2}, message: {3}, source: {4}",
                    FindObjectsOfType<HOSceneMediator>().Length, sceneRoot != null, exception.StackTrace,
                    exception.Message, exception.Source));
            }
        }

        /// <summary>
        /// Returns the first PolygonCollider2D under the object, including ones on inactive
        /// children; the object must carry at least one, or the indexing throws.
        /// </summary>
        private PolygonCollider2D GetCollider(Transform transform)
        {
            var colliders = transform.GetComponentsInChildren<PolygonCollider2D>(true);
            return colliders[0];
        }

        private void DeactivateColliderIfNotActiveObject(HOContainer hoContainer, Transform transform)
        {
            // A shown object that is not in ActiveObjects stays visible but gets its collider
            // disabled, so the view's click handling skips it.
            if (!HOGameModel.ActiveObjects.Any(ho => ho.Id == transform.name))
                hoContainer.Collider.enabled = false;
        }

        private void SetupHOSceneBackground()
        {
            var sceneBackground = HOGameModel.Scene.Episode.GetSceneBackground(HOGameModel.Scene.CompleteId);
            // Scales the scene so that the background width fits the screen, multiplied by the
            // episode's zoom factor; for example, a 1024-pixel-wide screen and a 2048-wide
            // background give 0.5 times that factor.
            float zoonOutFactor = (Screen.width/sceneBackground.GetSize().x)*AssetFormats.ZoomIntoHOScene(HOGameModel.Scene.Episode.Id);
            transform.localScale *= zoonOutFactor;
            var cameras = GetComponentsInChildren<Camera>(true);

            foreach(var hoCamera in cameras)
            {
                // Integer division: a height of 1080 gives 540, and 1081 also gives 540. An
                // orthographic size of half the screen height maps one world unit to about one
                // pixel vertically.
                hoCamera.orthographicSize = Screen.height/2;
            }

            foreach (var layerSprite in sceneBackground.BackgroundLayerSprites)
            {
                View.AddEnvironmentLayer(layerSprite.Layer, layerSprite.Sprite);
            }
            // Blocker layers are added only while the scene's progress is not marked Expanded.
            if(!HOGameModel.Scene.Progress.Expanded)
            {
                foreach (var layerSprite in sceneBackground.BlockerLayerSprites)
                {
                    View.AddEnvironmentLayer(layerSprite.Layer, layerSprite.Sprite);
                }
            }
        }

        private void PlayRandomRewardAnimation(HOItemFoundAnimationInfo info, bool isFilePart)
        {
            // Takes the first sprite renderer whose name starts with "item_"; First throws if the
            // found object has none.
            var s = foundObject.GetComponentsInChildren <SpriteRenderer>().First(sr => sr.name.StartsWith("item_"));
            info.spritePosition = s.transform.position;
            info.sprite = s.sprite;
            // The reward flies to the HUD's random-reward slot instead of a named item slot.
            info.label = hudView.randomRewardSlot.gameObject;
            View.PlayRandomRewardAnimation (info, isFilePart);
        }

        private void PlayItemFoundAnimation(HOItemFoundAnimationInfo info)
        {
            // The found object is the parent of the container's collider, the same object the view
            // dispatches on a click.
            foundObject = info.ho.Collider.transform.parent.gameObject;
            var s = foundObject.GetComponentsInChildren<SpriteRenderer>().First(sr => sr.name.StartsWith("item_"));
            info.spritePosition = s.transform.position;
            info.sprite = s.sprite;
            // Picks the HUD item slot whose text equals the item's label text; First throws if no
            // slot matches.
            info.label = hudView._itemSlots.First(t => t.text == info.labelText).gameObject;
            // Unity destroys the object at the end of the frame; its sprite and position were
            // already copied into info, so the animation no longer needs it.
            Object.Destroy(foundObject);

            // HandleItemFoundAnimationComplete is handed over as the completion callback; the view
            // calls it directly for plain items and passes it on through CluePopupFinishedSignal
            // for clues.
            View.PlayItemFoundAnimation(info, HandleItemFoundAnimationComplete);

            if (info.clue != null)
            {
                // The clue signal is sent when the animation starts, not when it ends.
                HOClueFoundSignal.Dispatch(info.clue);
            }
        }

        private void HandleItemFoundAnimationComplete(string id)
        {
            // Reports the found item's id once its animation has finished, so the object can be
            // replaced.
            HOReplaceHiddenObjectSignal.Dispatch(id);
        }

        private void HOItemGotFound(GameObject hoGameObject)
        {
            // Stores the clicked object first, so a reward animation started by the found signal
            // can read its sprites.
            foundObject = hoGameObject;
            // The second argument is always false for items found by clicking in the view.
            HOItemFoundSignal.Dispatch(hoGameObject.name, false);
        }

        private void ShowHintForObject(HOContainer hiddenObject)
        {
            // Places the hint at the item layer's origin, which is used as a local position inside
            // the view.
            View.ShowHintAt(hiddenObject.ItemLayer.Origin);
        }
    }
}
