/*
 * Swipe puzzle setup: the base backgrounds plus a list of swipe tile layers.
 */
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.HOGame.Layout;

namespace Alsanor.HiddenGame.Model.Puzzle {
    public class SwipePuzzleConfig : PuzzleConfig {
		public List<LayerLayout> SwipeTiles = new List<LayerLayout>();
    }
}
