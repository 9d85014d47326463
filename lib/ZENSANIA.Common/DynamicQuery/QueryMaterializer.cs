/*
 * Materializes or counts a query, using EF Core's async operators when the provider supports them
 * and plain synchronous LINQ otherwise, so in-memory sources work too.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;

namespace ZENSANIA.BasicHelpers.DynamicQueryHelper;

/// <summary>Runs a query asynchronously when EF Core executes it, else in memory.</summary>
internal static class QueryMaterializer
{
    public static async Task<List<T>> ToListAsync<T>(IQueryable<T> query)
    {
        // EF Core's async extensions throw for a provider that is not IAsyncQueryProvider, so this
        // check picks the path.
        return query.Provider is IAsyncQueryProvider ? await EntityFrameworkQueryableExtensions.ToListAsync(query) : query.ToList();
    }

    public static async Task<int> CountAsync<T>(IQueryable<T> query)
    {
        return query.Provider is IAsyncQueryProvider ? await EntityFrameworkQueryableExtensions.CountAsync(query) : query.Count();
    }
}
