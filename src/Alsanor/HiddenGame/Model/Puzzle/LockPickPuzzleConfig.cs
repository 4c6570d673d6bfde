/*
 * Lock-pick puzzle setup with one cover layer and one container layer.
 */
using Alsanor.HiddenGame.Model.HOGame.Layout;

namespace Alsanor.HiddenGame.Model.Puzzle
{
    public class LockPickPuzzleConfig : PuzzleConfig {
		public LayerLayout CoverLayer;
		public LayerLayout ContainerLayer;
    }
}
