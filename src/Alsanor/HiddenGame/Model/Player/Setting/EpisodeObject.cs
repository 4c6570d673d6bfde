/*
 * An identified object tied to an episode, exposing a completion id.
 */
namespace Alsanor.HiddenGame.Model.Player.Setting
{
  public interface EpisodeObject : IdBased
  {
    Episode Episode { get; set; }

    string CompleteId { get; }
  }
}
