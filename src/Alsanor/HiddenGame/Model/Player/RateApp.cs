namespace Alsanor.HiddenGame.Model.Player
{
  /// <summary>
  /// Player's answer to the app rating prompt.
  /// </summary>
  public enum RateApp
  {
    Yes,
    Later,
    No,
    /// <summary>Never ask again.</summary>
    Never
  }
}
