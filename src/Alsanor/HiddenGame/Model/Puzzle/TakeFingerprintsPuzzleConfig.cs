/*
 * Fingerprint-taking puzzle setup with three layer lists, fingerprints, swipe tiles and item
 * tiles, on top of the base backgrounds.
 */
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using UnityEngine;

namespace Alsanor.HiddenGame.Model.Puzzle {
    public class TakeFingerprintsPuzzleConfig : PuzzleConfig
    {
		public List<LayerLayout> Fingerprints = new List<LayerLayout>();
		public List<LayerLayout> SwipeTiles = new List<LayerLayout>();
		public List<LayerLayout> ItemTiles = new List<LayerLayout>();
    }
}
