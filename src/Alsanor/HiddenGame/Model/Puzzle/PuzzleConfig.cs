/*
 * Common base for puzzle setups: a name and a list of background layers that every puzzle config
 * carries.
 */
using System;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using System.Collections.Generic;

namespace Alsanor.HiddenGame.Model.Puzzle {

    [Serializable]
    public abstract class PuzzleConfig {
        public string Name;
		public List<LayerLayout> Backgrounds = new List<LayerLayout>();
    }
}
