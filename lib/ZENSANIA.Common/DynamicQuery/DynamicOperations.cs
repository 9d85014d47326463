namespace ZENSANIA.BasicHelpers.DynamicQueryHelper;

public static class DynamicOperations
{
    /// <summary>Orders the query by the property named by a (dotted) path.</summary>
    public static IOrderedQueryable<T> Sort<T>(IQueryable<T> query, string propertyPath, bool descending)
    {
        return QueryExpressionBuilder.Sort(query, propertyPath, descending, thenBy: false);
    }
}
