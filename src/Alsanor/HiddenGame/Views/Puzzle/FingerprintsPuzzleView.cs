/*
 * Lays out the fingerprint puzzle: the target fingerprint view, a file strip of four candidates to
 * drag from, and a second strip showing the previous file. Setup loads the four correct quadrants.
 * CreateFingerprintFiles builds four sets of three random incorrect sprites, with the correct one
 * inserted at the mediator's slot. Pressing a part in the first file starts a drag of its
 * thumbnail, and releasing it near the highlighted quadrant raises CheckFingerprintPartSignal.
 * MoveNext advances the target highlight and rotates the next set into the files.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Model.Puzzle;
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class FingerprintsPuzzleView : BasePuzzleView<FingerprintsPuzzleConfig>
    {
        private const string INCORRECT_FINGERPRINTS_DIR = "Art/Textures/Puzzles/Fingerprints";

        [SerializeField]
        private FingerprintView _fingerprint;

        [SerializeField]
        private FingerprintFileView _fingerprintFile1;

        [SerializeField]
        private FingerprintFileView _fingerprintFile2;


        private List<List<Sprite>> _fingerprintSets;

        private Sprite[] _correctFingerprint;

        private List<Sprite> _currentSet;

        private CanvasScaler _canvasScaler;

        /// <summary>
        /// Largest distance between the thumbnail and the highlighted part that still counts as a
        /// drop, in the same units as transform.position.
        /// </summary>
        [SerializeField]
        private float MaxOffset = 40f;

        private FingerprintPartView _movingPart;

        /// <summary>
        /// Gap between the pressed part and the scaled pointer, kept so the thumbnail doesn't jump
        /// to the cursor.
        /// </summary>
        private Vector3 _offset;

        public Signal<FingerprintPartView> CheckFingerprintPartSignal = new Signal<FingerprintPartView>();

        public Signal MoveNextFingerprintPartSignal = new Signal();

        public override void SetupPuzzleView(FingerprintsPuzzleConfig config, Dictionary<string, Sprite> sprites, float scaleFactor)
        {
            this.scaleFactor = scaleFactor;
            SetBackground(config, sprites);
            _correctFingerprint = new Sprite[4];

            for (int i = 0; i < 4; i++)
            {
                // Reorders the config list: i = 0, 1, 2, 3 read entries 1, 3, 0, 2.
                _correctFingerprint[i] = sprites[config.CorrectFingerprints[2 * (i % 2) + (1 - i / 2)].Id];
            }

            _fingerprint.SetupFingerprint(_correctFingerprint, sprites[config.AlphaMask.Id]);
            _fingerprint.MoveNextSignal.AddListener(() => MoveNextFingerprintPartSignal.Dispatch());

            _canvasScaler = GetComponent<CanvasScaler>();
        }

        public void CreateFingerprintFiles(List<int> solutions)
        {
            _fingerprintSets = new List<List<Sprite>>(4);
            // The set for file i takes the sprites whose character right after the first '_' in
            // the name is the digit i + 1.
            Sprite[] incorrectSprites = Resources.LoadAll<Sprite>(INCORRECT_FINGERPRINTS_DIR);

            for (int i = 0; i < _fingerprintSets.Capacity; i++)
            {
                _fingerprintSets.Add(new List<Sprite>());
                List<Sprite> current = incorrectSprites.Where(
                    s => s.name.Split('_')[1][0] == char.Parse((i + 1).ToString())).ToList();
                // Each group needs at least three sprites. Picks are removed from current, so a
                // set holds no repeats.
                for (int j = 0; j < 3; j++)
                {
                    Sprite s = current[Random.Range(0, current.Count)];
                    current.Remove(s);
                    _fingerprintSets[i].Add(s);
                }

                // Inserting at solutions[i] makes the correct sprite's list index, and so its part
                // Id, equal the mediator's slot.
                _fingerprintSets[i].Insert(solutions[i], _correctFingerprint[i]);
            }

            // Only the first file takes input; the second one just displays.
            _fingerprintFile1.OnDown += HandleFingerprintPartOnDown;
        }

        public void MoveNext()
        {
            _fingerprint.SelectNext();
            if (_fingerprintSets.Any())
            {
                if (_currentSet != null)
                {
                    // The set that was in the first file moves to the second before the first gets
                    // the next one.
                    _fingerprintFile2.SetupFingerprintFile(_currentSet);
                    _fingerprintFile2.gameObject.SetActive(true);
                }

                _fingerprintFile1.animation.Play();
                _currentSet = _fingerprintSets[0];
                _fingerprintFile1.SetupFingerprintFile(_currentSet);
                _fingerprintSets.RemoveAt(0);
            }
        }

        private void HandleFingerprintPartOnDown(FingerprintPartView fingerprintPartView)
        {
            // Input is ignored while the target is animating, and also for a repeated event from
            // the part already held.
            if (_fingerprint.State != FingerprintView.FingerprintState.Idle 
                || fingerprintPartView == _movingPart)
            {
                return;
            }

            // A held part means this event ends the drag, since releases arrive as null.
            if(_movingPart)
            {
                _movingPart.SwitchThumbnail(false);
                // This is the same vector Update uses for the thumbnail's position, so it measures
                // the distance from the thumbnail to the target.
                if ((_fingerprint.CurrentFingerprintPartPosition 
                    - _canvasScaler.scaleFactor * Input.mousePosition 
                    - _offset).magnitude <= MaxOffset)
                {
                    CheckFingerprintPartSignal.Dispatch(_movingPart);
                }
            }
            else if (fingerprintPartView)
            {
                fingerprintPartView.SwitchThumbnail(true);
                _offset = fingerprintPartView.transform.position - _canvasScaler.scaleFactor * Input.mousePosition;
            }

            // This is null after a release, so the next press starts a new drag.
            _movingPart = fingerprintPartView;
        }

        protected override void Update()
        {
            if (_movingPart)
            {
                // The mouse position is multiplied by the canvas scale factor before the grab
                // offset is added.
                _movingPart.UpdateThumbPosition(_canvasScaler.scaleFactor * Input.mousePosition + _offset);

            }
        }
    }
}
