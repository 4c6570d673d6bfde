/*
 * Gathers what the dialogue view needs for Player.CurrentDialogue and hands it over through
 * SetupDialogueViewSignal. A dialogue with lines retains the command and requests character data
 * for each distinct speaker id, plus a background; both may arrive through loader callbacks. Each
 * path ends in CheckCharacterAndBackgroundLoaded. That check sets up the scene and releases the
 * command once the background list exists and no character entry is null. A dialogue without lines
 * skips loading and reports completion at once.
 */
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Characters;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Setup;
using Alsanor.HiddenGame.Views.HOScene;

namespace Alsanor.HiddenGame.Controller.Dialogues
{
    public class InitDialogueCommand : Command
    {
        /// <summary>
        /// Keyed by speaker id, ignoring case; a null value marks data still loading.
        /// </summary>
        private readonly Dictionary<string, CharacterData> _characters = new Dictionary<string, CharacterData>(System.StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Null while the background is pending; an empty list means the dialogue has no
        /// background.
        /// </summary>
        private List<LayerSprite> _backgroundSprites;

        [Inject]
        public UIFlowModel UIFlowModel { get; set; }

        [Inject]
        public Player Player { get; set; }

        [Inject]
        public SetupDialogueViewSignal SetupDialogueViewSignal { get; set; }

        [Inject]
        public DialogueCompletedSignal DialogueCompletedSignal { get; set; }

        [Inject]
        public ILoaderService LoaderService { get; set; }

        public override void Execute()
        {
            LoadDialogue(Player.CurrentDialogue);
        }

        private void LoadDialogue(Dialogue dialogue)
        {
            if (!dialogue.Lines.IsNullOrEmptyList()) {
                // Keeps the command alive across loader callbacks; paired with Release in
                // SetupDialogueScene.
                Retain();
                // Speakers are requested before the background. A check run from a speaker
                // callback before LoadBackground sets the list therefore waits instead of setting
                // up.
                LoadSpeakers(dialogue);
                LoadBackground(dialogue);
            } else {
                DialogueCompletedSignal.Dispatch();
            }
        }

        private void LoadBackground(Dialogue dialogue)
        {
            // An empty background, or one of these task types, gets an empty layer list, so the
            // view is set up without a background.
            if (!string.IsNullOrEmpty(dialogue.Background) && !(Player.CurrentTask is FindClueInSceneTask) &&
                !(Player.CurrentTask is FindFilePartInSceneTask) && !(Player.CurrentTask is MasterSceneTask) && 
				!(Player.CurrentTask is ShowChallengeRewardSceneTask) && !(Player.CurrentTask is GoToLatestEpisodeTask) &&
				!(Player.CurrentTask is ShowEpisodeGateTask)) {
                if (GameConstants.IsSceneId(dialogue.Background)) {
                    Scene scene = Player.CurrentEpisode.FindItem<Scene>(dialogue.Background);
                    LoaderService.LoadSceneBackground(scene, SceneBackgroundLoaded);
                } else {
                    Sprite backgroundSprite = Resources.Load<Sprite>(DataConstants.GetDialogueBackgroundSpritePath(dialogue.Background));
                    // A plain sprite becomes one layer at the origin sized to its rect, so a 1024
                    // by 768 sprite gives a 1024 by 768 layout.
                    LayerLayout layout = new LayerLayout(backgroundSprite.name, 0, 0f, 0f, (int)backgroundSprite.rect.width, (int)backgroundSprite.rect.height);
                    _backgroundSprites = new List<LayerSprite>();
                    _backgroundSprites.Add(new LayerSprite(layout, backgroundSprite));
                    CheckCharacterAndBackgroundLoaded();
                }
            } else {
                _backgroundSprites = new List<LayerSprite>();
                CheckCharacterAndBackgroundLoaded();
            }
        }

        private void LoadSpeakers(Dialogue dialogue)
        {
            foreach (DialogueLine line in dialogue.Lines) {
                for (int i = 0; i < line.Speakers.Length; i++) {
                    if (line.Speakers[i] != null) {
                        // Slots 0 and 1 form one side and slots 2 and up the other; a speaker
                        // faces away when not on the active speaker's side. With
                        // ActiveSpeakerIndex 3, slots 0 and 1 get showBack true and slots 2 and 3
                        // get false.
                        line.Speakers[i].showBack = !((line.ActiveSpeakerIndex < 2 && i < 2) || (line.ActiveSpeakerIndex >= 2 && !(i < 2)));
                    }
                }

                foreach (Speaker speaker in line.Speakers) {
                    if (speaker == null || string.IsNullOrEmpty(speaker.Id)) {
                        continue;
                    }

                    if (!_characters.ContainsKey(speaker.Id)) {
                        _characters[speaker.Id] = null;
                    }
                }
            }

            if (!_characters.Keys.IsNullOrEmptyList()) {
                // Iterating a copy of the keys keeps the loop off the dictionary that
                // CharacterDataLoaded writes into.
                _characters.Keys.ToList().ForEach(cId => {
                    LoaderService.LoadCharacterData(cId, Player.CurrentEpisode.Id, CharacterDataLoaded);
                });
            } else {
                // With no speakers, only the background remains to wait for.
                CheckCharacterAndBackgroundLoaded();
            }
        }

        private HOSceneView GetHoSceneViewIfExisting()
        {
            HOSceneContextView hosView = UIFlowModel.GetContextViewFromMainViewStack<HOSceneContextView>();
            if (hosView != null) {
                // Includes inactive children; null when no HO scene context is on the stack.
                return hosView.gameObject.GetComponentsInChildren<HOSceneView>(true).FirstOrDefault();
            }

            return null;
        }

        private void CharacterDataLoaded(CharacterData characterData)
        {
            DesignByContract.Check.Require(characterData != null, Player.CurrentDialogue.Id + ": " + "Could not get CharacterData for one of these characters: " + AlsanorDebug.EnumerableToString(_characters.Keys));
            // The asset name must match a requested id, case ignored, or that slot stays null and
            // setup keeps waiting.
            _characters[characterData.name] = characterData;
            CheckCharacterAndBackgroundLoaded();
        }

        private void SceneBackgroundLoaded(SceneBackground sceneBackground)
        {
            _backgroundSprites = new List<LayerSprite>(sceneBackground.BackgroundLayerSprites);

            var scene = Player.CurrentEpisode.FindItem<Scene>(sceneBackground.GetSceneIdWithoutEpisodeId());
            if (!scene.Progress.Expanded) {
                // Blocker layers are added only while the scene is not expanded.
                _backgroundSprites.AddRange(sceneBackground.BlockerLayerSprites);
            }

            CheckCharacterAndBackgroundLoaded();
        }

        private void CheckCharacterAndBackgroundLoaded()
        {
            if (_backgroundSprites != null) {
                if (_characters.All(kvp => kvp.Value != null)) {
                    SetupDialogueScene();
                }
            }
        }

        private void SetupDialogueScene()
        {
            SetupDialogueViewSignal.Dispatch(Player.CurrentDialogue, _characters, _backgroundSprites, GetHoSceneViewIfExisting());
            Release();
        }
    }
}
