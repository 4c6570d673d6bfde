namespace Alsanor.HiddenGame.Service.Configuration
{
  // ReSharper disable once InconsistentNaming
  public interface ISbsCoreService
  {
    /// <summary>
    /// Returns nothing; read state afterwards for the resulting AuthState.
    /// </summary>
    void Reset();
    AuthState state { get; }
  }
}
