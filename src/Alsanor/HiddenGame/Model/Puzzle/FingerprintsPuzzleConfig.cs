/*
 * Fingerprint puzzle setup: one alpha mask layer plus a list of correct fingerprint layers.
 */
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.HOGame.Layout;

namespace Alsanor.HiddenGame.Model.Puzzle {
    public class FingerprintsPuzzleConfig : PuzzleConfig
    {
		public LayerLayout AlphaMask;
		public List<LayerLayout> CorrectFingerprints = new List<LayerLayout>();
    }
}
