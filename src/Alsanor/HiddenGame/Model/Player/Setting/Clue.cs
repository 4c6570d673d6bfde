/*
 * A clue item of an episode, adding an animation type that LitJson does not serialize.
 */
namespace Alsanor.HiddenGame.Model.Player.Setting
{
	public class Clue : Item, IdBased, EpisodeObject, IItem
	{
        public Clue() : base()
        {
        }

        public Clue(Episode episode) : base(episode)
        {
        }

        public Clue(Episode episode, string id)
            : base(episode, id)
        {
        }

		/// <summary>
		/// USE_CAMERA has the same value as Photo, so the two names compare equal.
		/// </summary>
		public enum ClueAnimationType { Photo, MGlass, USE_CAMERA = Photo };
		
		[LitJson.JsonIgnore]
		public ClueAnimationType AnimationType { get; set; }
	}
}
