/*
 * An identified, episode-bound item that exposes a Unity sprite.
 */
using UnityEngine;

namespace Alsanor.HiddenGame.Model.Player.Setting
{
  public interface IItem : IdBased, EpisodeObject
  {
    Sprite Sprite { get; }
  }
}
