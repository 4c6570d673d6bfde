using Alsanor.Services.Core.Network;

namespace Alsanor.Services.Core.Network
{
  /// <summary>
  /// <para>Interface for networking.</para>
  /// </summary>
  public interface ISbsNetworking
  {
    /// <summary>
    /// <para>Sends request.</para>
    /// </summary>
    /// <param name="sbsRequest">A request that contains payload, header and target URL.</param>
    /// <returns>
    /// <para>returns HTTP result with HTTP code, response, header and error description.</para>
    /// </returns>
    SbsResponse SendRequest(SbsRequest sbsRequest);
  }
}
