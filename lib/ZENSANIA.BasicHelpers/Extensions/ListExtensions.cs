namespace ZENSANIA.BasicHelpers.Extensions.ListExtensions;

public static class ListExtensions
{
    /// <summary>True when the list is not null and holds at least one item.</summary>
    public static bool HasItems<T>(this IEnumerable<T> source) => ZENSANIA.BasicHelpers.Extensions.CollectionExtensions.HasItems(source);
}
