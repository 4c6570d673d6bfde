using System;

/// <summary>
/// String helpers used throughout the game.
/// </summary>
public static class StringExtensions
{
	/// <summary>
	/// Ordinal comparison ignoring case; two nulls are equal, null and a text are not.
	/// </summary>
	public static bool EqualsIgnoreCase(this string text, string other)
	{
		return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
	}
}
