/*
 * A puzzle type that adds no members or behaviour; each of its three constructors only passes the
 * episode and id to Puzzle.
 */
namespace Alsanor.HiddenGame.Model.Player.Setting
{
	public class TakeFingerprintsPuzzle : Puzzle
	{
        public TakeFingerprintsPuzzle() : base()
        {
        }

        public TakeFingerprintsPuzzle(Episode episode) : base(episode)
        {
        }

        public TakeFingerprintsPuzzle(Episode episode, string id)
            : base(episode, id)
        {
        }
	}
}
