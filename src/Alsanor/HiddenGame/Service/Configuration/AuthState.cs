namespace Alsanor.HiddenGame.Service.Configuration
{
  // ReSharper disable once InconsistentNaming
  public enum AuthState
  {
    // ReSharper disable once InconsistentNaming
    NotAuthenticated,
    /// <summary>
    /// The state between NotAuthenticated and Authenticated.
    /// </summary>
    Authenticating,
    Authenticated
  }
}
