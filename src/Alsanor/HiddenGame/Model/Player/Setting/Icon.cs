/*
 * An icon item of an episode with no members of its own; its constructors only pass the episode
 * and id to Item.
 */
namespace Alsanor.HiddenGame.Model.Player.Setting
{
	public class Icon : Item, IdBased, EpisodeObject, IItem
	{
        public Icon() : base()
        {
        }

        public Icon(Episode episode) : base(episode)
        {
        }

        public Icon(Episode episode, string id)
            : base(episode, id)
        {
        }
	}
}
