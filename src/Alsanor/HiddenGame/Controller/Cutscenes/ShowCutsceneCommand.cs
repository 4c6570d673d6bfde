/*
 * Plays a cutscene as an additive main view while hiding the views under it. Execute first checks
 * that the cutscene the subclass picks is available: as a streaming-assets file for bundled
 * episodes, or through the content manager otherwise. If it is missing, nothing happens. If it is
 * there, game audio is silenced at once and the cutscene is stored on Player for the loaded view.
 * Every active non-root context on the main view stack is then deactivated before the base command
 * takes over. Audio fades back in on the context action, and Release reactivates the contexts that
 * were hidden.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Model.General;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service.CDNService;
using Alsanor.HiddenGame.Setup;

namespace Alsanor.HiddenGame.Controller.Cutscenes
{
    public abstract class ShowCutsceneCommand : LoadAndRetainUntilContextExitedCommand
    {
        /// <summary>
        /// Contexts this command deactivated, kept so Release turns back on only these and not ones
        /// that were already hidden.
        /// </summary>
        private IEnumerable<GameObject> disabledContexts;

        [Inject]
        public Player Player { get; set; }

        [Inject]
        public FadeGameAudioImmediateSignal ToggleGameAudioSignal { get; set; }

        [Inject]
        public FadeGameAudioSignal ToggleGameAudioWithFadeSignal { get; set; }

        [Inject]
        public AAContentManager AAContentManager { get; set; }

        /// <summary>
        /// Supplied by each subclass; null means there is nothing to show.
        /// </summary>
        protected abstract Cutscene CutsceneToShow { get; }

        protected override MainView MainView
        {
            get { return MainView.Cutscene; }
        }

        protected override bool LoadAdditively
        {
            get { return true; }
        }

        protected bool CutsceneExists
        {
            get {
                if (CutsceneToShow == null) return false;
                if (GameConstants.IsBundledEpisode(Player.CurrentEpisode.Id)) {
                    // On Android the file check is skipped and the cutscene is taken as present;
                    // elsewhere the file must exist under streaming assets.
                    return Application.platform == RuntimePlatform.Android || File.Exists(Application.streamingAssetsPath + "/" + DataConstants.GetCutsceneFile(Player.CurrentEpisode.Id, CutsceneToShow.Id));
                }

                return AAContentManager.IsCutsceneAvailable(Player.CurrentEpisodeId, CutsceneToShow.Id);
            }
        }

        [Inject]
        public UIFlowModel UIFlowModel { get; set; }

        public override void Execute()
        {
            if (CutsceneExists) {
                ToggleGameAudioSignal.Dispatch(false);
                Player.CurrentCutscene = CutsceneToShow;
                DisableOtherContexts();
                base.Execute();
            }
        }

        public override void Release()
        {
            EnableOtherContexts();
            base.Release();
        }

        private void DisableOtherContexts()
        {
            disabledContexts = UIFlowModel.MainViewStack.Where(
                vo => !(vo.Context is HiddenRootContext) && vo.ContextViewGO.activeSelf).Select(vo => vo.ContextViewGO).ToList();
            foreach (var context in disabledContexts) {
                context.SetActive(false);
            }
        }

        private void EnableOtherContexts()
        {
            foreach (var context in disabledContexts) {
                // The Unity object test skips contexts destroyed while the cutscene played.
                if (context) {
                    context.SetActive(true);
                }
            }
        }

        protected override void HandleContextAction(HiddenBaseContext context)
        {
            // Audio fades back in on each call, before the base handling.
            ToggleGameAudioWithFadeSignal.Dispatch(true);
            base.HandleContextAction(context);
        }
    }
}
