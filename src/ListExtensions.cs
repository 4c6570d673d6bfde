using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Collection helpers used throughout the game. Random picks use UnityEngine.Random, like the rest
/// of the game.
/// </summary>
public static class ListExtensions
{
	/// <summary>
	/// True for null or for a collection without elements.
	/// </summary>
	public static bool IsNullOrEmptyList<T>(this IEnumerable<T> list)
	{
		if (list == null)
		{
			return true;
		}
		var collection = list as ICollection<T>;
		return collection != null ? collection.Count == 0 : !list.Any();
	}

	/// <summary>
	/// True when no slot holds an object (every entry is null); also true for no entries.
	/// </summary>
	public static bool IsEmpty<T>(this IEnumerable<T> slots) where T : class
	{
		return slots.All(slot => slot == null);
	}

	/// <summary>
	/// A random element, or the default value for an empty list. With remove the element is taken
	/// out of the list, so repeated calls never pick it again.
	/// </summary>
	public static T RandomElement<T>(this IList<T> list, bool remove = false)
	{
		if (list.Count == 0)
		{
			return default(T);
		}
		int index = UnityEngine.Random.Range(0, list.Count);
		T element = list[index];
		if (remove)
		{
			list.RemoveAt(index);
		}
		return element;
	}

	/// <summary>
	/// A random element of a sequence, or the default value for an empty one.
	/// </summary>
	public static T RandomElementAt<T>(this IEnumerable<T> source)
	{
		var list = source as IList<T> ?? source.ToList();
		return list.RandomElement();
	}

	/// <summary>
	/// Puts the elements into a random order in place (Fisher–Yates).
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
	}

	/// <summary>
	/// Adds the item unless the list holds it already; a duplicate is logged as a warning when
	/// warnIfPresent is set.
	/// </summary>
	public static void AddIfNotAlreadyPresent<T>(this List<T> list, T item, bool warnIfPresent = true)
	{
		if (list.Contains(item))
		{
			if (warnIfPresent)
			{
				UnityEngine.Debug.LogWarning("Already in the list: " + item);
			}
			return;
		}
		list.Add(item);
	}

	/// <summary>
	/// Removes the element at the index and returns it.
	/// </summary>
	public static T RemoveAndGetAt<T>(this List<T> list, int index)
	{
		T item = list[index];
		list.RemoveAt(index);
		return item;
	}
}
