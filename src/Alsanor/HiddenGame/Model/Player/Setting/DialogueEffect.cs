/*
 * Effect choices for dialogue: none, or a shake.
 */
namespace Alsanor.HiddenGame.Model.Player.Setting
{
  public enum DialogueEffect
  {
    None,
    Shake
  }
}
