namespace Alsanor.Services.PaymentValidation
{
  /// <summary>
  /// <para>Supported payment validation stores.</para>
  /// </summary>
  public enum PaymentValidationStores
  {
    /// <summary>
    /// <para>The iOS store (Apple).</para>
    /// </summary>
    ios,
    
    /// <summary>
    /// <para>The Google Play store (Google).</para>
    /// </summary>
    google
  }
}
