// Stand-in for the DesignByContract library (not available here): precondition checks that throw when they fail.
using System;

namespace DesignByContract
{
	/// <summary>
	/// Contract checks. A failed Require throws PreconditionException.
	/// </summary>
	public static class Check
	{
		public static void Require(bool assertion)
		{
			if (!assertion)
				throw new PreconditionException("Precondition failed.");
		}

		public static void Require(bool assertion, string message)
		{
			if (!assertion)
				throw new PreconditionException(message);
		}
	}

	/// <summary>
	/// Thrown by Check.Require on a false condition.
	/// </summary>
	public class PreconditionException : Exception
	{
		public PreconditionException(string message)
			: base(message)
		{
		}
	}
}
