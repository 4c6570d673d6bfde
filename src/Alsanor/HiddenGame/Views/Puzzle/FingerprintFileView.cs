/*
 * Holds a fixed row of fingerprint parts, fills them from a sprite list and re-raises each part's
 * press or release through one OnDown event. Part i receives sprites[i] and id i, so sprites needs
 * at least as many entries as there are parts. A sprite's list index becomes the id that the
 * solution is compared against.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Alsanor.HiddenGame.Views.Puzzle
{
    public class FingerprintFileView : View
    {
        [SerializeField]
        private FingerprintPartView[] _fingerprintParts;

        public event Action<FingerprintPartView> OnDown = (a) => { };

        public void SetupFingerprintFile(List<Sprite> sprites)
        {
            for (int i = 0; i < _fingerprintParts.Length; i++)
            {
                _fingerprintParts[i].SetupFingerprintPart(sprites[i], i);
            }
        }

        protected override void Start()
        {
            foreach (FingerprintPartView part in _fingerprintParts)
            {
                // Subscribed in Start, so listeners of this view receive events from every
                // serialized part.
                part.OnDown += f => OnDown(f);
            }

            base.Start();
        }
    }
}
