/*
 * A puzzle type with no members of its own; its constructors only pass the episode and id to
 * Puzzle.
 */
namespace Alsanor.HiddenGame.Model.Player.Setting
{
	public class EmptyPuzzle : Puzzle
	{
		public EmptyPuzzle() : base()
        {
        }

        public EmptyPuzzle(Episode episode) : base(episode)
        {
        }

        public EmptyPuzzle(Episode episode, string id)
            : base(episode, id)
        {
        }
	}
}
