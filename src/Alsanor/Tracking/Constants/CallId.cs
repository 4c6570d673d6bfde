namespace Alsanor.Tracking.Constants
{
  /// <summary>
  /// <para>List of call ids used by the GCT, reffer to GCT documentation for details.</para>
  /// </summary>
  public static class CallId
  {
    /// <summary>
    /// These short codes are what gets sent; renaming a constant is harmless, changing its string
    /// is not.
    /// </summary>
    public const string APP_INSTALL = "apa";

    public const string SESSION_START = "pgr";

    public const string SESSION_END = "send";

    public const string ROUND_START = "sor";

    public const string ROUND_END = "eor";

    public const string MOBILE_AD_CONVERSION = "macd";

    public const string EVENT = "event";

    public const string TRACKING_STOP = "stp";

    public const string TRACKING_START = "str";
  }
}
