namespace Alsanor.Tracking.Constants
{
  /// <summary>
  /// <para>ID of analytics hosts.</para>
  /// </summary>
  public static class HostId
  {
    /// <summary>
    /// Values carry no scheme, only host and path.
    /// </summary>
    public const string TEST = "test.tracking.example/w";
    public const string PROTOTYPE = "prot.tracking.example/w";
  }
}
