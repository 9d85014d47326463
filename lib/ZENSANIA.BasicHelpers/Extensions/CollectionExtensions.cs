using System.Collections;
using System.Collections.Concurrent;

namespace ZENSANIA.BasicHelpers.Extensions;

public static class CollectionExtensions
{
    /// <summary>True when the sequence is not null and holds at least one item.</summary>
    public static bool HasItems<T>(this IEnumerable<T> source)
    {
        return source != null && source.Any();
    }

    /// <summary>True when the sequence is not null and holds at least one item.</summary>
    public static bool HasItems(this IEnumerable source)
    {
        return source != null && source.GetEnumerator().MoveNext();
    }

    /// <summary>Adds the item unless the collection already contains it; true when added.</summary>
    public static bool AddIfNotContains<T>(this ICollection<T> collection, T item)
    {
        if (collection.Contains(item))
            return false;
        collection.Add(item);
        return true;
    }

    /// <summary>Same as <see cref="AddIfNotContains{T}"/>.</summary>
    public static bool AddIfNotContained<T>(this ICollection<T> collection, T item)
    {
        return collection.AddIfNotContains(item);
    }

    /// <summary>Removes the key when present; true when something was removed.</summary>
    public static bool RemoveIfContainsKey<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
    {
        return dictionary.ContainsKey(key) && dictionary.Remove(key);
    }

    /// <summary>Removes the key when present; true when something was removed.</summary>
    public static bool RemoveIfContainsKey<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key)
    {
        return dictionary.TryRemove(key, out _);
    }

    /// <summary>Removes the key when present; true when something was removed.</summary>
    public static bool RemoveIfContainsKey<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
    {
        return dictionary.Remove(key);
    }

    /// <summary>Adds the key with the value unless the key is there already; true when added.</summary>
    public static bool AddIfNotContainsKey<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        if (dictionary.ContainsKey(key))
            return false;
        dictionary.Add(key, value);
        return true;
    }

    /// <summary>Adds the key with the value unless the key is there already; true when added.</summary>
    public static bool AddIfNotContainsKey<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        return dictionary.TryAdd(key, value);
    }
}
