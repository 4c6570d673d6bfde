/*
 * Prepares a hidden-object round before play. Execute records the player's starting mastery,
 * badges and score in the shared HOGameModel, then asks the loader for the scene data bundle and
 * the scene background at once. When the bundle arrives, a coroutine loads the level additively,
 * picks the hidden objects and clues, splits them into objects to find and objects active at the
 * start, and places rolled rewards on random objects. Each loader callback sets its own flag and
 * calls CheckLoaded, so whichever finishes last dispatches HOSceneSetupSignal and releases the
 * command that Execute retained.
 */
using strange.extensions.command.impl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service.Configuration;

using Scene = Alsanor.HiddenGame.Model.Player.Setting.Scene;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Controller.HO
{
    public class HOInitGameCommand : Command
    {
        /// <summary>
        /// Set only after all model setup in LoadSceneRoutine, not when the bundle merely arrives,
        /// so the setup signal never fires on a half-filled model.
        /// </summary>
        bool _hoSceneBundleLoadedAndSetup = false;
        bool _hoSceneBackgroundsLoaded = false;

        [Inject]
        public Alsanor.HiddenGame.Model.Player.Progress.Player Player { get; set; }

        public Alsanor.HiddenGame.Model.Player.Setting.Scene Scene
        {
            get { return Player.CurrentScene; }
        }

        [Inject]
        public HOGameModel HOGameModel { get; set; }

        [Inject]
        public ILoaderService LoaderService { get; set; }

        [Inject]
        public HOSceneSetupSignal HOSceneSetupSignal { get; set; }

        [Inject]
        public ChallengeConfigManager ChallengeConfigManager { get; set; }

        [Inject]
        public GenericConfigurationManager GenericConfigurationManager { get; set; }

        [Inject]
        public IConfigService ConfigService { get; set; }

        /// <summary>
        /// Only a FindClueInSceneTask supplies clues; for any other task, or none, the empty list
        /// makes the clue selection in LoadSceneRoutine match no clue containers.
        /// </summary>
        List<Clue> ActiveCluesInScene
        {
            get
            {
                ITask task = Player.CurrentTask;

                if (task as FindClueInSceneTask != null)
                {
                    return ((FindClueInSceneTask) task).CluesToFind;
                }

                return new List<Clue>();
            }
        }

        public override void Execute()
        {
            // Keeps the command alive past Execute; the matching Release is in CheckLoaded once
            // both asynchronous loads are done.
            Retain();

            HOGameModel.Scene = Scene;
            HOGameModel.Task = Player.CurrentTask;
            HOGameModel.StartingMastery = Scene.Progress.Mastery;
            HOGameModel.StartingMasteryProgress = Scene.Progress.ProgressToNextMastery;
            HOGameModel.StartingBadges = Scene.Episode.Progress.BadgesToUse;
            HOGameModel.PreviousTotalScore = Scene.Progress.TotalScore;

            LoadHOScene();
        }

        private void LoadHOScene()
        {
            LoaderService.LoadSceneData(Scene, HOSceneBundleLoaded);
            LoaderService.LoadSceneBackground(Scene, HOSceneBackgroundLoaded);
        }

        void HOSceneBundleLoaded(AssetBundle bundle)
        {
            Job.make(LoadSceneRoutine(bundle));
        }

        private void SetupRewards()
        {
            CalculateRewards();

            AssignRewards();
        }

        private void AssignRewards()
        {
            // Rewards sit only on ordinary objects, never on clue containers; this reads
            // HiddenObjectsToFind, so it must run after ProcessObjectsToFind.
            List<HOContainer> nonClueObjects = HOGameModel.HiddenObjectsToFind.Where(obj => !(obj is ClueContainer)).ToList();
            
            foreach (Reward reward in HOGameModel.Rewards)
            {
                HOContainer rewardObject = nonClueObjects.RandomElement(true);

                // A file-part reward sets filePartRewardObjectId and any other type sets
                // randomRewardObjectId, so a second non-file-part reward would overwrite the first
                // id.
                if (reward.Type == PlayerItem.FilePart)
                    HOGameModel.filePartRewardObjectId = rewardObject.Id;
                else
                    HOGameModel.randomRewardObjectId = rewardObject.Id;
            }
        }

        private void CalculateRewards()
        {
            CalculateReward(Player.RoundsWithoutGettingEnergyReward, GenericConfigurationManager.EnergyDropChance, GenericConfigurationManager.EnergyDropAmountChance);
            CalculateReward(Player.RoundsWithoutGettingHintReward, GenericConfigurationManager.HintDropChance, GenericConfigurationManager.HintDropAmountChance);
            CalculateReward(Player.RoundsWithoutGettingCashReward, GenericConfigurationManager.CashDropChance, GenericConfigurationManager.CashDropAmountChance);

            // Energy, hint and cash each get an independent roll, then random removal trims them
            // to at most one reward. The file-part roll below comes after the trim, so it can add
            // a reward on top.
            while (HOGameModel.Rewards.Count > 1)
            {
                HOGameModel.Rewards.Remove(HOGameModel.Rewards[UnityEngine.Random.Range(0, HOGameModel.Rewards.Count)]);
            }

            if (Player.CurrentTask != null && Player.CurrentTask as FindFilePartInSceneTask != null)
            {
                CalculateReward(Player.RoundsWithoutGettingFilePartReward, ChallengeConfigManager.FilePartsDropChances, ChallengeConfigManager.DropAmountChance);
            }
        }

        private void CalculateReward(int roundsWithoutGettingReward, int[] chances, List<KeyValuePair<int, Reward>> rewards)
        {
            float randomValue = UnityEngine.Random.value;
            // The drop chance follows the dry streak but is clamped to the last entry: with four
            // chances and 7 rounds without the reward, index 3 is used.
            int chance = Mathf.Min(chances.Length - 1, roundsWithoutGettingReward);

            // Random.value lies in 0..1, so scaling by 100 reads each chance entry as a
            // percentage; an entry of 25 awards about one time in four.
            var isAwarded = randomValue * 100 <= chances[chance];

            if (isAwarded)
            {
                // Weighted pick where each Key is a weight. With weights 50, 30 and 20 and a roll
                // of 65, the first entry fails since 65 > 50, the roll drops to 15, and 15 <= 30
                // picks the second reward.
                float rewardChance = UnityEngine.Random.value * rewards.Select(r => r.Key).Sum();

                foreach (KeyValuePair<int, Reward> reward in rewards)
                {
                    if (rewardChance <= reward.Key)
                    {
                        HOGameModel.Rewards.Add(reward.Value);
                        AlsanorDebug.Log(randomValue, chances[chance], roundsWithoutGettingReward, rewardChance, reward.Key, reward.Value);
                        break;
                    }
                    rewardChance -= reward.Key;
                }
            }
        }

        IEnumerator LoadSceneRoutine(AssetBundle bundle)
        {
            yield return Application.LoadLevelAdditiveAsync(HOGameModel.Scene.CompleteId);

            var sceneRoot = GameObject.FindGameObjectWithTag("HO_SCENE_ROOT");
            var sceneLayout = sceneRoot.GetComponent<SceneLayoutComponent>().sceneLayout;

            Dictionary<int, List<int>> hoSetToUse = HOConstants.GetHOItemSetsForMastery(Scene.Progress.Mastery,
                                                                                        Scene.MaxPossibleMastery);

            var hiddenObjectsSet = new List<HOContainer>();
            foreach (Spot spot in sceneLayout.Spots)
            {
                if (hoSetToUse.ContainsKey(spot.Set))
                {
                    if (spot.Type != SpotType.Blocked || Scene.Progress.Expanded)
                    {
                        // Allowed indices past this spot's container count are dropped before
                        // picking: with allowed indices 0, 2 and 5 and three containers, the
                        // choice is between 0 and 2.
                        var objectIndex = hoSetToUse[spot.Set].Where(s => s < spot.HOContainers.Count).RandomElementAt();
                        hiddenObjectsSet.Add(spot.HOContainers[objectIndex]);
                    }
                }
            }

            var activeCluesInScene = ActiveCluesInScene; 

            // A clue container is used only if its item id matches, ignoring case, a clue the
            // current task asks for.
            HOGameModel.Clues = sceneLayout.ClueContainers.Where(clueContainer => activeCluesInScene.Any(clue => clue.Id.EqualsIgnoreCase(HOConstants.GetItemId(clueContainer)))).ToList();
            
            // Every picked object and chosen clue is shown, even those left off the find list;
            // this is a separate list, built before ProcessObjectsToFind draws from
            // hiddenObjectsSet.
            HOGameModel.HiddenObjectsToShow = new List<HOContainer>(hiddenObjectsSet);
            HOGameModel.HiddenObjectsToShow.AddRange(HOGameModel.Clues.Cast<HOContainer>());

            ProcessObjectsToFind(hiddenObjectsSet);

            ProcessObjectsToActivate();

            SetupRewards();

            HOGameModel.Scene.Bundle = bundle;
            _hoSceneBundleLoadedAndSetup = true;
            CheckLoaded();
        }

        protected virtual void ProcessObjectsToFind(List<HOContainer> hiddenObjectsSet)
        {
            HOGameModel.HiddenObjectsToFind = new List<HOContainer>();
            // Clues count against the scene total: with 10 objects to find and 2 clues, 8 regular
            // objects are drawn, stopping early if hiddenObjectsSet runs out. If clues already
            // reach the total, none are drawn.
            for (int i = Scene.HiddenObjectsToFind - HOGameModel.Clues.Count; i > 0 && hiddenObjectsSet.Count > 0; i--)
            {
                HOGameModel.HiddenObjectsToFind.Add(hiddenObjectsSet.RandomElement(true));
            }
            HOGameModel.HiddenObjectsToFind.AddRange(HOGameModel.Clues.Cast<HOContainer>());
        }

        protected virtual void ProcessObjectsToActivate()
        {
            // Only the first HIDDEN_OBJECTS_TO_ACTIVATE entries start active, so clues, appended
            // last, start active only when few regular objects precede them.
            HOGameModel.ActiveObjects = HOGameModel.HiddenObjectsToFind.Take(HOConstants.HIDDEN_OBJECTS_TO_ACTIVATE).ToArray();
        }

        void HOSceneBackgroundLoaded(SceneBackground sceneBackground)
        {
            _hoSceneBackgroundsLoaded = true;
            CheckLoaded();
        }

        void CheckLoaded()
        {
            if (_hoSceneBundleLoadedAndSetup && _hoSceneBackgroundsLoaded)
            {
                this.HOSceneSetupSignal.Dispatch();
                Release();
            }
        }
    }
}
