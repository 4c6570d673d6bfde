namespace Alsanor.Services.PaymentValidation
{
  /// <summary>
  /// <para>Result codes for purchase payload validation.</para>
  /// </summary>
  public enum PaymentValidationResult
  {
    /// <summary>
    /// <para>Purchase payload validation succeded.</para>
    /// </summary>
    Success,
    
    /// <summary>
    /// <para>Purchase payload validation failed.</para>
    /// </summary>
    Failure,
    
    /// <summary>
    /// <para>Payment validation error occurred (e.g. no internet connection).</para>
    /// </summary>
    Error,
  }
}
