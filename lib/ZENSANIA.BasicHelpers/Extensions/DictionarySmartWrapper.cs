namespace ZENSANIA.BasicHelpers.Extensions;

/// <summary>
/// Wraps a dictionary so that reading a missing key gives <see cref="DefaultValue"/> instead of
/// throwing. The wrapped dictionary stays reachable for adding and changing entries.
/// </summary>
public class DictionarySmartWrapper<TKey, TValue>
{
    public DictionarySmartWrapper(IDictionary<TKey, TValue> dictionary)
    {
        Dictionary = dictionary ?? new Dictionary<TKey, TValue>();
    }

    public IDictionary<TKey, TValue> Dictionary { get; }

    /// <summary>The value a missing key reads as.</summary>
    protected virtual TValue DefaultValue => default;

    public virtual TValue this[TKey key]
    {
        get => key != null && Dictionary.TryGetValue(key, out var value) ? value : DefaultValue;
        set => Dictionary[key] = value;
    }

    public bool ContainsKey(TKey key) => Dictionary.ContainsKey(key);

    /// <summary>Sets value and gives true only when the key is present; otherwise value stays as it was.</summary>
    public bool TryGetValue(TKey key, ref TValue value)
    {
        if (key == null || !Dictionary.TryGetValue(key, out var found))
            return false;
        value = found;
        return true;
    }

    public int Count => Dictionary.Count;
}
