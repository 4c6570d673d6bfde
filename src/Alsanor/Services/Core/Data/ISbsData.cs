namespace Alsanor.Services.Core.Data
{
  /// <summary>
  /// One stored record: string data tagged with an int format version and a signature.
  /// </summary>
  public interface ISbsData
  {
    /// <summary>
    /// <para>The JSON data.</para>
    /// </summary>
    string Data { get; set; }

    /// <summary>
    /// <para>The format version.</para>
    /// </summary>
    int FormatVersion { get; set; }

    /// <summary>
    /// <para>Signature for the data.</para>
    /// </summary>
    string Signature { get; set; }
  }
}
