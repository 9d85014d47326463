using System.Linq.Expressions;
using System.Reflection;

namespace ZENSANIA.BasicHelpers.DynamicQueryHelper;

/// <summary>
/// Values loaded beside a query and set onto a property of each materialized item, matched by
/// a key of the item (a hand-made include, which also works where EF cannot include).
/// </summary>
public class QueryInclude
{
    private readonly Func<object, object> _key;
    private readonly PropertyInfo _property;
    private readonly IDictionary<object, object> _values;

    private QueryInclude(Func<object, object> key, PropertyInfo property, IDictionary<object, object> values)
    {
        _key = key;
        _property = property;
        _values = values;
    }

    /// <summary>Sets the included value on the item, when one was loaded for its key.</summary>
    public void Apply(object item)
    {
        var key = _key(item);
        if (key != null && _values.TryGetValue(key, out var value) && _property.CanWrite)
            _property.SetValue(item, value);
    }

    /// <summary>
    /// Loads the rows of <paramref name="foreignSet"/> whose <paramref name="foreigneExpression"/>
    /// is one of the query's <paramref name="localExpression"/> values, for the navigation
    /// property <paramref name="includeExpression"/>.
    /// </summary>
    public static async Task<QueryInclude> CreateSingle<TSource, TTarget, TKey>(IQueryable<TSource> query,
        Expression<Func<TSource, TKey>> localExpression, Expression<Func<TSource, TTarget>> includeExpression,
        IQueryable<TTarget> foreignSet, Expression<Func<TTarget, TKey>> foreigneExpression)
    {
        var keys = await QueryMaterializer.ToListAsync(query.Select(localExpression).Distinct());
        var rows = await QueryMaterializer.ToListAsync(foreignSet.Where(KeyIn(keys, foreigneExpression)));
        var foreignKey = foreigneExpression.Compile();
        return Create(localExpression, includeExpression, rows.Select(row => ((object)foreignKey(row), (object)row)));
    }

    /// <summary>
    /// As above, but only the columns of <paramref name="selectExpression"/> are loaded; they are
    /// copied onto new <typeparamref name="TTarget"/> objects by property name. The projection
    /// must hold the key property.
    /// </summary>
    public static async Task<QueryInclude> CreateSingle<TSource, TTarget, TKey, TSelect>(IQueryable<TSource> query,
        Expression<Func<TSource, TKey>> localExpression, Expression<Func<TSource, TTarget>> includeExpression,
        IQueryable<TTarget> foreignSet, Expression<Func<TTarget, TKey>> foreigneExpression,
        Expression<Func<TTarget, TSelect>> selectExpression) where TTarget : new()
    {
        var keys = await QueryMaterializer.ToListAsync(query.Select(localExpression).Distinct());
        var rows = await QueryMaterializer.ToListAsync(foreignSet.Where(KeyIn(keys, foreigneExpression)).Select(selectExpression));
        var foreignKey = foreigneExpression.Compile();
        var targets = rows.Select(row => CopyTo<TTarget>(row)).ToList();
        return Create(localExpression, includeExpression, targets.Select(target => ((object)foreignKey(target), (object)target)));
    }

    /// <summary>Sets values the caller already has, by the item's key.</summary>
    public static Task<QueryInclude> CreateCustom<TSource, TValue, TKey>(IQueryable<TSource> query,
        Expression<Func<TSource, TKey>> keyExpression, Expression<Func<TSource, TValue>> includeExpression,
        IDictionary<TKey, object> values)
    {
        return Task.FromResult(Create(keyExpression, includeExpression, values.Select(pair => ((object)pair.Key, pair.Value))));
    }

    /// <summary>As above, for a nullable key whose values are keyed by the plain value.</summary>
    public static Task<QueryInclude> CreateCustom<TSource, TValue, TKey>(IQueryable<TSource> query,
        Expression<Func<TSource, TKey?>> keyExpression, Expression<Func<TSource, TValue>> includeExpression,
        IDictionary<TKey, object> values) where TKey : struct
    {
        return Task.FromResult(Create(keyExpression, includeExpression, values.Select(pair => ((object)pair.Key, pair.Value))));
    }

    private static QueryInclude Create<TSource, TKey, TValue>(Expression<Func<TSource, TKey>> keyExpression,
        Expression<Func<TSource, TValue>> includeExpression, IEnumerable<(object Key, object Value)> values)
    {
        var key = keyExpression.Compile();
        var property = (includeExpression.Body as MemberExpression)?.Member as PropertyInfo
            ?? throw new ArgumentException("The include must name a property of the item.", nameof(includeExpression));
        var dictionary = new Dictionary<object, object>();
        foreach (var (k, v) in values)
        {
            if (k != null)
                dictionary.TryAdd(k, v);
        }
        return new QueryInclude(item => key((TSource)item), property, dictionary);
    }

    private static Expression<Func<TTarget, bool>> KeyIn<TTarget, TKey>(List<TKey> keys, Expression<Func<TTarget, TKey>> keyExpression)
    {
        var contains = Expression.Call(typeof(Enumerable), nameof(Enumerable.Contains), new[] { typeof(TKey) },
            Expression.Constant(keys), keyExpression.Body);
        return Expression.Lambda<Func<TTarget, bool>>(contains, keyExpression.Parameters);
    }

    private static TTarget CopyTo<TTarget>(object source) where TTarget : new()
    {
        if (source is TTarget same)
            return same;
        var target = new TTarget();
        if (source == null)
            return target;
        foreach (var from in source.GetType().GetProperties())
        {
            var to = typeof(TTarget).GetProperty(from.Name);
            if (to != null && to.CanWrite && to.PropertyType.IsAssignableFrom(from.PropertyType))
                to.SetValue(target, from.GetValue(source));
        }
        return target;
    }
}
