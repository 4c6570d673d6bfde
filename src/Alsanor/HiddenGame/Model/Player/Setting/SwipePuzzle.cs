/*
 * A puzzle type with no members of its own; its constructors only pass the episode and id to
 * Puzzle.
 */
namespace Alsanor.HiddenGame.Model.Player.Setting
{
	public class SwipePuzzle : Puzzle
	{
		public SwipePuzzle() : base()
        {
        }

        public SwipePuzzle(Episode episode) : base(episode)
        {
        }

        public SwipePuzzle(Episode episode, string id)
            : base(episode, id)
        {
        }
	}
}
