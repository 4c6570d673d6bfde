using System.Security.Cryptography.X509Certificates;

namespace Alsanor.Services.Core.Network.SSL
{
  /// <summary>
  /// <para>Interface for Certificate Validator</para>
  /// </summary>
  public interface ISbsCertificateValidator
  {
    /// <summary>
    /// <para>Checks given X509 Certificate against list of valid certificates</para>
    /// </summary>
    /// <returns>
    /// <para>True if given certificate passed validation, false otherwise.</para>
    /// </returns>
    bool IsCertificateValid(X509Certificate certificate);
  }
}
