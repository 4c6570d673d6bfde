namespace Alsanor.Services.Core.Network
{
  /// <summary>
  /// <para>HTTP method types.</para>
  /// </summary>
  public enum HttpMethod
  {
    /// <summary>
    /// <para>Use this method to retrieve data.</para>
    /// </summary>
    GET,
    /// <summary>
    /// <para>Use this method to send data.</para>
    /// </summary>
    POST,
    /// <summary>
    /// <para>Use this method to put data.</para>
    /// </summary>
    PUT,
    /// <summary>
    /// Fetches headers only; by HTTP rules the response carries no body.
    /// </summary>
    HEAD,
    /// <summary>
    /// <para>Use this method to delete data.</para>
    /// </summary>
    DELETE
  }
}
