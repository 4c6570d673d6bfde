/*
 * Coordinates the fingerprint puzzle by tracking which fingerprint ids are still to be taken and
 * reacting to the view's progress and taken signals. Ids are gathered before the base setup runs.
 * The game ends only after the take animation that follows the last fingerprint has finished.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.HiddenGame.Model;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Views.Puzzle;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class TakeFingerprintsPuzzleMediator : BasePuzzleMediator<TakeFingerprintsPuzzleView, TakeFingerprintsPuzzleConfig>
    {
        private List<string> _fingerprintIds = new List<string> ();

        protected override void SetupPuzzleView (PuzzleConfig config, Dictionary<string, Sprite> sprites)
        {
            TakeFingerprintsPuzzleConfig fingerprintConfig = (TakeFingerprintsPuzzleConfig)config;
            foreach (var fingerprint in fingerprintConfig.Fingerprints)
            {
                _fingerprintIds.Add (fingerprint.Id);
            }
            base.SetupPuzzleView (config, sprites);
        }

        public override void OnRegister ()
        {
            base.OnRegister ();
            View.FingerprintProgressSignal.AddListener (HandleFingerprintProgress);
            View.FingerprintTakenSignal.AddListener (HandleFingerprintFound);
        }

        private void HandleFingerprintProgress (string id, float progress)
        {
            // The 0.98 threshold lets a fingerprint count as uncovered even if a few mask texels
            // are never erased.
            if (progress >= 0.98f)
            {
                View.SetFingerprintUncovered (id);
            }
        }

        private void HandleFingerprintFound (string id)
        {
            if (_fingerprintIds.Contains (id))
            {
                _fingerprintIds.Remove (id);
            }
            // Once no ids remain, the mediator waits for the last take animation instead of ending
            // at once, and the listener removes itself before EndGame is called.
            if (_fingerprintIds.IsNullOrEmptyList ())
            {
                View.TakeFingerprintAnimationFinished.AddListener (HandleViewTakeFingerprintAnimationFinished);
            }
        }

        private void HandleViewTakeFingerprintAnimationFinished ()
        {
            View.TakeFingerprintAnimationFinished.RemoveListener (HandleViewTakeFingerprintAnimationFinished);
            EndGame ();
        }
    }
}
