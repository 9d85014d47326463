using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;

namespace ZENSANIA.BasicHelpers.DynamicQueryHelper;

/// <summary>Applies the QuerySettings a client sends (conditions, sorting, paging) to a query.</summary>
public static class DynamicQueryHelper
{
    /// <summary>
    /// Filters, sorts and pages the query. <paramref name="queryInfo"/> gets the root entity and,
    /// for a QueryIndex, the position of that item in the filtered, sorted rows.
    /// <paramref name="propertyNameMapping"/> maps field names of the client to property paths.
    /// </summary>
    public static IQueryable<T> ApplyQuerySettings<T>(this IQueryable<T> query, QuerySettings settings, ref QueryInfo queryInfo,
        IDictionary<string, string> propertyNameMapping = null)
    {
        queryInfo ??= new QueryInfo();
        queryInfo.RootEntityName = typeof(T).Name;
        if (settings == null)
            return query;

        query = ApplyWhere(query, settings, propertyNameMapping);
        query = ApplySorts(query, settings, propertyNameMapping);

        if (settings.QueryIndex?.PropertyName != null)
            queryInfo.SelectedItemAtIndex = IndexOf(query, settings.QueryIndex, propertyNameMapping);

        return ApplyPaging(query, settings);
    }

    internal static IQueryable<T> ApplyWhere<T>(IQueryable<T> query, QuerySettings settings, IDictionary<string, string> propertyNameMapping)
    {
        var where = QueryExpressionBuilder.Where<T>(settings?.Where, propertyNameMapping);
        return where == null ? query : query.Where(where);
    }

    internal static IQueryable<T> ApplySorts<T>(IQueryable<T> query, QuerySettings settings, IDictionary<string, string> propertyNameMapping)
    {
        bool first = true;
        foreach (var sort in settings?.Sorts ?? Enumerable.Empty<QuerySort>())
        {
            if (string.IsNullOrEmpty(sort?.Field))
                continue;
            query = QueryExpressionBuilder.Sort(query, sort.Field, sort.Descending, thenBy: !first, propertyNameMapping);
            first = false;
        }
        return query;
    }

    internal static IQueryable<T> ApplyPaging<T>(IQueryable<T> query, QuerySettings settings)
    {
        if (settings?.Skip is > 0)
            query = query.Skip(settings.Skip.Value);
        if (settings?.Take is > 0)
            query = query.Take(settings.Take.Value);
        return query;
    }

    /// <summary>The 0-based position of the item whose property has the index value; null when absent.</summary>
    private static int? IndexOf<T>(IQueryable<T> query, QueryIndex index, IDictionary<string, string> propertyNameMapping)
    {
        var parameter = System.Linq.Expressions.Expression.Parameter(typeof(T), "x");
        var member = QueryExpressionBuilder.Member(parameter, index.PropertyName, propertyNameMapping);
        var selector = System.Linq.Expressions.Expression.Lambda<Func<T, object>>(System.Linq.Expressions.Expression.Convert(member, typeof(object)), parameter);
        var values = query.Select(selector).ToList();
        var wanted = index.Value?.ToString();
        int position = values.FindIndex(value => string.Equals(value?.ToString(), wanted, StringComparison.OrdinalIgnoreCase));
        return position < 0 ? null : position;
    }
}
