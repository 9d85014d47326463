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

    /// <summary>
    /// Orders the items so that every parent comes before its children (a parent is the item whose
    /// key is the child's parent key); items without a parent in the list are the roots, and the
    /// input order is kept within each level. Items on a cycle come last, in input order.
    /// </summary>
    public static List<T> TopologicalSort<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key, Func<T, TKey?> parentKey)
        where TKey : struct
    {
        var items = source.ToList();
        var keys = new HashSet<TKey>(items.Select(key));
        bool HasParentInList(T item) => parentKey(item) is TKey parent && keys.Contains(parent);
        var children = items.Where(HasParentInList).ToLookup(item => parentKey(item)!.Value);

        var result = new List<T>(items.Count);
        var done = new HashSet<T>(ReferenceEqualityComparer.Instance as IEqualityComparer<T>);
        var queue = new Queue<T>(items.Where(item => !HasParentInList(item)));
        while (queue.Count > 0)
        {
            var item = queue.Dequeue();
            if (!done.Add(item))
                continue;
            result.Add(item);
            foreach (var child in children[key(item)])
                queue.Enqueue(child);
        }
        result.AddRange(items.Where(item => !done.Contains(item)));
        return result;
    }

    /// <summary>The items of a non-generic array (e.g. Enum.GetValues(typeof(X))) as a typed list.</summary>
    public static List<T> ToList<T>(this Array array)
    {
        return array.Cast<T>().ToList();
    }
}
