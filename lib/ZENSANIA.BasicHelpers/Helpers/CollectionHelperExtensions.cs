namespace ZENSANIA.BasicHelpers.Helpers;

public static class CollectionHelperExtensions
{
    /// <summary>Adds every item to the collection (a set keeps each item once).</summary>
    public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
    {
        foreach (var item in items)
            collection.Add(item);
    }
}
