using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.EntityHelpers.Model;

namespace ZENSANIA.BasicHelpers.DynamicQueryHelper;

public static class DynamicQueryExtensions
{
    /// <summary>As <see cref="DynamicQueryHelper.ApplyQuerySettings{T}"/>, with a new QueryInfo.</summary>
    public static IQueryable<T> ApplyQuerySettings<T>(this IQueryable<T> query, QuerySettings settings, out QueryInfo queryInfo)
    {
        queryInfo = null;
        return query.ApplyQuerySettings(settings, ref queryInfo);
    }

    /// <summary>Filters and sorts, counts all matching rows, then loads the requested page with its includes.</summary>
    public static async Task<ApplyQueryResult<List<T>>> ApplyQuerySettingsAsListAndTotalCount<T>(this IQueryable<T> query, QuerySettings settings) where T : class
    {
        var filtered = DynamicQueryHelper.ApplyWhere(query, settings, null);
        int total = await QueryMaterializer.CountAsync(filtered);
        QueryInfo queryInfo = null;
        var page = query.ApplyQuerySettings(settings, ref queryInfo);
        page = ApplyIncludes(page, query.GenerateIncludes(settings));
        return new ApplyQueryResult<List<T>>(await QueryMaterializer.ToListAsync(page), queryInfo) { TotalCount = total };
    }

    /// <summary>The steps of the include paths in the settings, each path as Include, ThenInclude, ...</summary>
    public static List<IncludeDefinition> GenerateIncludes<T>(this IQueryable<T> query, QuerySettings settings)
    {
        var result = new List<IncludeDefinition>();
        foreach (var path in settings?.Includes ?? Enumerable.Empty<string>())
        {
            if (string.IsNullOrWhiteSpace(path))
                continue;
            var parts = path.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                var stepPath = string.Join(".", parts.Take(i + 1));
                result.Add(new IncludeDefinition
                {
                    Type = i == 0 ? IncludeType.Include : IncludeType.ThenInclude,
                    PropertyName = parts[i],
                    Path = stepPath,
                    InVariable = (settings.Where ?? new List<QueryWhere>())
                        .Where(w => w.Field != null && w.Field.StartsWith(stepPath + ".", StringComparison.OrdinalIgnoreCase))
                        .Select(w => w.Field).ToList(),
                });
            }
        }
        return result;
    }

    /// <summary>
    /// Loads the rows with the given includes through EF, then applies the settings in memory
    /// (for conditions EF cannot translate). No post-processor is needed, so the second value is null.
    /// </summary>
    public static (IQueryable<T>, QueryPostProcessor<T>) ApplyWithIncludeQuerySettingsNotAtEntityFramework<T>(this IQueryable<T> query,
        QuerySettings settings, List<IncludeDefinition> includes) where T : class
    {
        var loaded = ApplyIncludes(query, includes).ToList().AsQueryable();
        QueryInfo queryInfo = null;
        return (loaded.ApplyQuerySettings(settings, ref queryInfo), null);
    }

    public static IQueryable<T> ToQueryable<T>(this IEnumerable<T> source) => source.AsQueryable();

    public static Task<List<T>> Materialize<T>(this IQueryable<T> query) =>
        query.Materialize(null, null, null);

    /// <summary>Loads the rows; the selection does not narrow the columns here, whole rows are loaded.</summary>
    public static Task<List<T>> Materialize<T>(this IQueryable<T> query, PropertySelection propertySelection) =>
        query.Materialize(propertySelection, null, null);

    public static Task<List<T>> Materialize<T>(this IQueryable<T> query, IEnumerable<QueryInclude> includes) =>
        query.Materialize(null, includes, null);

    /// <summary>Loads the rows, sets the includes on each, then runs the post-processors on each.</summary>
    public static async Task<List<T>> Materialize<T>(this IQueryable<T> query, PropertySelection propertySelection,
        IEnumerable<QueryInclude> includes, IEnumerable<QueryPostProcessor<T>> postProcessors)
    {
        var items = await QueryMaterializer.ToListAsync(query);
        foreach (var include in includes ?? Enumerable.Empty<QueryInclude>())
            items.ForEach(item => include.Apply(item));
        foreach (var postProcessor in postProcessors ?? Enumerable.Empty<QueryPostProcessor<T>>())
        {
            foreach (var item in items)
            {
                var result = await postProcessor.Process(item);
                if (result != null && !result.Successful)
                    throw new InvalidOperationException($"{result.ShortMessage} {result.DetailedMessage}".Trim());
            }
        }
        return items;
    }

    private static IQueryable<T> ApplyIncludes<T>(IQueryable<T> query, IEnumerable<IncludeDefinition> includes) where T : class
    {
        if (query.Provider is not IAsyncQueryProvider || includes == null)
            return query;
        // Each full path is one EF include; its steps are contained in the longest path.
        var paths = includes.Select(i => i.Path).ToList();
        foreach (var path in paths.Where(p => !paths.Any(other => other.StartsWith(p + ".", StringComparison.Ordinal))).Distinct())
            query = query.Include(path);
        return query;
    }
}
