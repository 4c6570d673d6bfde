/*
 * A character item of an episode, adding only a qualified id that is derived from the episode and
 * left out of JSON.
 */
namespace Alsanor.HiddenGame.Model.Player.Setting
{
	public class Character : Item, IdBased, EpisodeObject, IItem
	{
		public Character() : base()
        {
        }

        public Character(Episode episode) : base(episode)
        {
        }

        public Character(Episode episode, string id)
            : base(episode, id)
        {
        }

		[LitJson.JsonIgnore]
		public override string CompleteId
		{
			get
			{
				DesignByContract.Check.Require(Episode != null);
				// For episode id "ep1" and id "anna" this gives "Character_ep1.anna"; the episode
				// must be set first.
				return string.Format("Character_{0}.{1}", Episode.Id, Id); 
			}
		}
	}
}
