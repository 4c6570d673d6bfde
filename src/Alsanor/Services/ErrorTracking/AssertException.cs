/*
 * Exception type with only the three standard constructors and no members of its own.
 */
using System;

namespace Alsanor.Services.ErrorTracking
{
  public class AssertException : Exception {
    public AssertException() {}
 
    public AssertException(string message) : base(message) {}

    public AssertException(string message, Exception inner) : base(message, inner) {}
  }
}
