using System.Collections.Generic;

public static class GenericCollectionExtensions
{
    public static bool IsEmpty<T>(this IEnumerable<T> source)
    {
        using (IEnumerator<T> enumerator = source.GetEnumerator())
        {
            return !enumerator.MoveNext();
        }
    }

    public static void AddIfNotNull<T>(this List<T> list, T item)
    {
        if (item != null)
        {
            list.Add(item);
        }
    }

    /// <summary>
    /// Adds every element of range; a null range adds nothing.
    /// </summary>
    public static void AddRequiredRange<T>(this List<T> list, IEnumerable<T> range)
    {
        if (range != null)
        {
            list.AddRange(range);
        }
    }

    /// <summary>
    /// The first element, or default (null) when the list is empty.
    /// </summary>
    public static T GetFirst<T>(this IList<T> list)
    {
        return list.Count > 0 ? list[0] : default(T);
    }

    /// <summary>
    /// The last element, or default (null) when the list is empty.
    /// </summary>
    public static T GetLast<T>(this IList<T> list)
    {
        return list.Count > 0 ? list[list.Count - 1] : default(T);
    }

    /// <summary>
    /// Adds the entry, or replaces the value already stored under key.
    /// </summary>
    public static void Update<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        dictionary[key] = value;
    }
}
