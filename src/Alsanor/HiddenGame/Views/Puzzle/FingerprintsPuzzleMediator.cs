/*
 * Drives the fingerprint puzzle. It draws a random slot per file for the correct print, has the
 * view build the files around those slots, and checks each dropped part against the head of that
 * list. A correct drop advances the view and removes that slot. After the last slot it waits for
 * the view's move-next signal before ending the game.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.HiddenGame.Model.Puzzle;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class FingerprintsPuzzleMediator : BasePuzzleMediator<FingerprintsPuzzleView, FingerprintsPuzzleConfig>
    {
        private List<int> _solution;

        public override void OnRegister()
        {
            base.OnRegister();
            View.CheckFingerprintPartSignal.AddListener(HandleCheckFingerprint);
        }

        protected override void SetupPuzzleView(PuzzleConfig config, Dictionary<string, Sprite> sprites)
        {
            base.SetupPuzzleView(config, sprites);
            _solution = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                // The int overload of Random.Range excludes the maximum, so each slot is 0 to 3.
                // For example, [2, 0, 3, 1] puts the correct print third in the first file.
                _solution.Add(Random.Range(0, 4));
            }
            View.CreateFingerprintFiles(_solution);
        }

        private void HandleCheckFingerprint(FingerprintPartView part)
        {
            if (_solution.Any() && part.Id == _solution[0])
            {
                View.MoveNext();
                _solution.RemoveAt(0);
                // Subscribing only now means the next MoveNextFingerprintPartSignal is the one
                // raised when the last part finishes hiding, so EndGame waits for that animation.
                if (_solution.IsNullOrEmptyList())
                {
                    View.MoveNextFingerprintPartSignal.AddListener(HandleViewMoveNextFingerprintPartSignal);
                }
            }
            else
            {
                part.PlayIncorrectEffect();
            }
        }

        protected override void StartGame()
        {
            base.StartGame();
            // The first MoveNext loads the first file and highlights the first part.
            View.MoveNext();
        }

        private void HandleViewMoveNextFingerprintPartSignal()
        {
            // Removed at once so EndGame runs a single time.
            View.MoveNextFingerprintPartSignal.RemoveListener(HandleViewMoveNextFingerprintPartSignal);
            EndGame();
        }
    }
}
