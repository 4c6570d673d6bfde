/*
 * Handles a tap on the hidden object named by Name. If it sits in an active slot, its collider is
 * disabled, the next waiting object takes the slot, score and multiplier rise, clue progress is
 * updated and the found animation and sounds are triggered. The command stays retained until
 * HOReplaceHiddenObjectSignal reports the found object's id; ReplaceObject then enables the new
 * object, sends the HUD a snapshot of the active slots and checks whether the round has ended.
 */
using strange.extensions.command.impl;
using System;
using System.Linq;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Util;
using UnityEngine;
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Localization;

namespace Alsanor.HiddenGame.Controller.HO
{
    public class HOItemFoundCommand : Command
    {
        HOContainer _foundObject;
        HOContainer _newObject;
        int foundObjectIndexInActiveObjects;
        /// <summary>
        /// Copy of the active slots taken right after the swap; the HUD later gets this copy, not
        /// the live array.
        /// </summary>
        HOContainer[] currentActive;

        [Inject]
        public string Name { get; set; }

        [Inject]
        public bool IsSuperHint { get; set; }

        [Inject]
        public Alsanor.HiddenGame.Model.HOGame.HOGameModel HOGameModel { get; set; }

        [Inject]
        public HOUpdateItemsSignal HOUpdateItemsSignal { get; set; }

        [Inject]
        public HOEndGameSignal HOEndGameSignal { get; set; }

        [Inject]
        public HOFinishGameSignal HOFinishGameSignal { get; set; }

        [Inject]
        public PlayJingleSignal PlayJingleSignal { get; set; }

        [Inject]
        public PlaySFXSignal PlaySFXSignal { get; set; }

        [Inject]
        public PlayItemFoundAnimationSignal PlayItemFoundAnimationSignal { get; set; }

        [Inject]
        public PlayRandomRewardFoundAnimationSignal PlayRandomRewardFoundAnimationSignal { get; set; }

        [Inject]
        public HOReplaceHiddenObjectSignal HOReplaceHiddenObjectSignal { get; set; }

        [Inject]
        public TrackFunnelSignal TrackFunnelSignal { get; set; }

        public override void Execute()
        {
            foundObjectIndexInActiveObjects = Array.FindIndex(HOGameModel.ActiveObjects,
                                                                ho => ho != null && ho.Id == Name);

            // Taps on objects not in an active slot, including repeat taps after replacement, end
            // here without Retain, so the command simply finishes.
            if (foundObjectIndexInActiveObjects == -1)
                return;

            Retain();

            _foundObject = HOGameModel.ActiveObjects[foundObjectIndexInActiveObjects];
            // Stops the same object from being tapped again while its find is still being
            // processed.
            _foundObject.Collider.enabled = false;

            // With no objects waiting, the slot becomes null; ActivateNewObject and HOPauseCommand
            // both skip null slots.
            _newObject = HOGameModel.HiddenObjectsToActivate.FirstOrDefault();   
            HOGameModel.ActiveObjects[foundObjectIndexInActiveObjects] = _newObject;
            HOGameModel.FoundObjects.Add(_foundObject);

            currentActive = new HOContainer[HOGameModel.ActiveObjects.Length];
            HOGameModel.ActiveObjects.CopyTo(currentActive, 0);

            var clue = CheckIfFoundObjectWasClue(_foundObject);
            UncoverClueIfCoveredByFoundObject(_foundObject);
            
            // Runs before the animation data is filled, so the animation shows the multiplier
            // already raised by this find.
            UpdateScore();

            HOItemFoundAnimationInfo animationInfo;
            animationInfo = new HOItemFoundAnimationInfo();
            animationInfo.ho = _foundObject;
            animationInfo.multiplier = HOGameModel.ScoreMultiplier;
            animationInfo.points = HOConstants.HIDDEN_ITEM_POINT;
            animationInfo.clue = clue;
            animationInfo.isSuperHint = IsSuperHint;
            
            animationInfo.labelText = Localization.GetText(HOGameModel.Scene.CompleteId + "." + HOConstants.GetItemId(_foundObject));
            animationInfo.scaleFactor = AssetFormats.GetAssetScaleFactor(GameConstants.IsBundledEpisode(HOGameModel.Scene.Episode.Id));

            // Subscribed before the animation is dispatched, so a replace signal sent during that
            // dispatch is still caught.
            HOReplaceHiddenObjectSignal.AddListener(ReplaceObject);

            PlayItemFoundAnimationSignal.Dispatch(animationInfo);

            if (_foundObject.Id == HOGameModel.randomRewardObjectId || _foundObject.Id == HOGameModel.filePartRewardObjectId)
            {
                var isFilepart = _foundObject.Id == HOGameModel.filePartRewardObjectId;
                PlayRandomRewardFoundAnimationSignal.Dispatch(animationInfo, isFilepart);
            }

            if (HOGameModel.ScoreMultiplier == 1)
            {
                PlaySFXSignal.Dispatch("tap_basic");
            }
            else
            {
                // Strips the last character to get "tap_cresc_" and appends the multiplier minus
                // one, capped at 4: multiplier 3 gives "tap_cresc_2", and 5 or more gives
                // "tap_cresc_4".
                PlaySFXSignal.Dispatch("tap_cresc_1".Substring(0, "tap_cresc_1".Length - 1) + Math.Min(HOGameModel.ScoreMultiplier - 1, 4));
            }

            TrackFunnel();            
        }

        private void ReplaceObject(string id)
        {
            // The signal carries an id and this command reacts only to its own found object, so
            // other finds in flight keep their listeners.
            if (_foundObject.Id == id)
            {
                HOReplaceHiddenObjectSignal.RemoveListener(ReplaceObject);
                ActivateNewObject();
                UpdateHud();
                CheckIfEndGame();
                Release();
            }
        }

        Clue CheckIfFoundObjectWasClue(HOContainer hiddenObject)
        {
            Clue foundClue = null;
            // Only a clue container among this round's chosen clues counts; the scene clue is then
            // matched by item id, ignoring case.
            if (hiddenObject as ClueContainer != null && (HOGameModel.Clues.Contains((ClueContainer) hiddenObject)))
            {
                var clueId = HOConstants.GetItemId(hiddenObject);
                foundClue = HOGameModel.Scene.Clues.FirstOrDefault(item => item.Id.EqualsIgnoreCase(clueId));
                // Without a matching scene clue, progress is unchanged and the animation data
                // carries a null clue.
                if (foundClue != null)
                {
                    HOGameModel.Scene.Progress.NumCluesFound++;
                    foundClue.AnimationType = HOConstants.GetClueAnimationType(hiddenObject.Id);
                    PlayAnimationAudio(foundClue.AnimationType);
                }
            }
            return foundClue;
        }

        void PlayAnimationAudio(Clue.ClueAnimationType animationType)
        {
            PlayJingleSignal.Dispatch("jingle_item_found");

            // Every found clue plays the jingle; only USE_CAMERA adds an extra sound.
            switch (animationType)
            {
                case Clue.ClueAnimationType.USE_CAMERA:
                    PlaySFXSignal.Dispatch("camera");
                    break;
            }
        }

        void UncoverClueIfCoveredByFoundObject(HOContainer hiddenObject)
        {
            // Finding an object frees the first clue recorded as covered by it, compared by item
            // id ignoring case.
            ClueContainer coveredClue = HOGameModel.Clues.Find(clue => clue.CoveredBy.EqualsIgnoreCase(HOConstants.GetItemId(hiddenObject)));
            if (coveredClue != null)
            {
                coveredClue.CoveredBy = null;
            }
        }

        void ActivateNewObject()
        {
            if (_newObject != null)
            {
                _newObject.Collider.enabled = true;
            }
        }

        void UpdateHud()
        {
            this.HOUpdateItemsSignal.Dispatch(currentActive);
        }

        void UpdateScore()
        {
            // Each find raises the multiplier by one up to MAX_MULTIPLIER and restarts its
            // countdown from the duration for that level; going from 2 to 3, the base score grows
            // by 3 times HIDDEN_ITEM_POINT.
            HOGameModel.ScoreMultiplier = Mathf.Min(HOGameModel.ScoreMultiplier+1, HOConstants.MAX_MULTIPLIER);
            HOGameModel.ScoreMultiplierRemainingTime = HOConstants.DEFAULT_MULTIPLIER_DURATIONS[HOGameModel.ScoreMultiplier - 1];
            HOGameModel.BaseScore += HOGameModel.ScoreMultiplier * HOConstants.HIDDEN_ITEM_POINT;
        }

        void TrackFunnel()
        {
            // Funnel steps are tracked only for rounds started from a task, keyed as scene id,
            // step name and count of objects found so far.
            if (HOGameModel.Task != null)
            {
                // Funnel Tracking
                TrackFunnelSignal.Dispatch(string.Format("{0}.{1}.{2}", HOGameModel.Scene.Id,
                                                                            FunnelType.item_found,
                                                                            HOGameModel.FoundObjects.Count),
                                            true);
            }
        }

        void CheckIfEndGame()
        {
            // A find while paused does not end the round; HOPauseCommand repeats the
            // AllObjectsFound check on unpause.
            if (HOGameModel.Paused) return;

            if (HOGameModel.AllObjectsFound && currentActive.IsEmpty())
            {
                HOFinishGameSignal.Dispatch();
                HOEndGameSignal.Dispatch();
            }
        }
    }
}
