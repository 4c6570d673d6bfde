using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Tracking.Parameters
{
  /// <summary>
  /// An interface defining methods to receive tracking data
  /// </summary>
  /// 
  public interface IParameterProvider
  {
    /// <summary>
    /// Populate a given dictionary with (additional) data.
    /// </summary>
    /// 
    /// <param name="data">
    /// A <see cref="Dictionary<System.String,System.Object>"/>
    /// </param>
    void AddParameters(Dictionary<string,object> data);
  }
}
