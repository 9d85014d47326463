/*
 * Turns client field paths and conditions into expression trees over a parameter named "x". Member
 * walks a dotted path into nested property accesses. Combine folds the conditions into one
 * predicate, recursing into complex ones, and Compare builds each comparison after ConvertTo gives
 * the value the member's type. Sort builds an OrderBy or ThenBy call by name through the query's
 * provider, so callers pass thenBy true only after a first sort.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;

namespace ZENSANIA.BasicHelpers.DynamicQueryHelper;

/// <summary>Builds filter and sort expressions from field paths ("Company1.Name").</summary>
internal static class QueryExpressionBuilder
{
    public static Expression Member(Expression instance, string path, IDictionary<string, string> propertyNameMapping)
    {
        // The mapping applies to the whole path before it is split, so one client name can stand
        // for a full dotted path.
        if (propertyNameMapping != null && propertyNameMapping.TryGetValue(path, out var mapped))
            path = mapped;
        foreach (var part in path.Split('.'))
        {
            // Names match ignoring case, so "company1.name" works; an unknown part throws rather
            // than being skipped, so one bad field fails the whole query.
            var property = instance.Type.GetProperty(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                ?? throw new ArgumentException($"{instance.Type.Name} has no property '{part}'.");
            instance = Expression.Property(instance, property);
        }
        return instance;
    }

    public static Expression<Func<T, bool>> Where<T>(IEnumerable<QueryWhere> conditions, IDictionary<string, string> propertyNameMapping)
    {
        var parameter = Expression.Parameter(typeof(T), "x");
        var body = Combine(parameter, conditions, propertyNameMapping);
        // Null when no condition produced a predicate, as for a null or empty list; callers then
        // leave the query unfiltered.
        return body == null ? null : Expression.Lambda<Func<T, bool>>(body, parameter);
    }

    private static Expression Combine(ParameterExpression parameter, IEnumerable<QueryWhere> conditions, IDictionary<string, string> propertyNameMapping)
    {
        Expression result = null;
        foreach (var condition in conditions ?? Enumerable.Empty<QueryWhere>())
        {
            // A complex condition holds its own list in Predicate; an empty nested list gives null
            // and is skipped below.
            var predicate = condition.IsComplex
                ? Combine(parameter, condition.Predicate, propertyNameMapping)
                : Compare(Member(parameter, condition.Field, propertyNameMapping), condition.Operator, condition.Value?.DataAsObject);
            if (predicate == null)
                continue;
            // There is no precedence: each condition's own Condition joins it to everything before
            // it, and the first one's Condition is ignored. Example: A, then Or B, then And C
            // gives (A || B) && C.
            result = result == null ? predicate
                : condition.Condition == QueryWhere.PredicateCondition.Or ? Expression.OrElse(result, predicate)
                : Expression.AndAlso(result, predicate);
        }
        return result;
    }

    private static Expression Compare(Expression member, QueryWhere.PredicateOperator op, object value)
    {
        // Like matches the text anywhere in the value, as LIKE '%text%'.
        if (op == QueryWhere.PredicateOperator.Contains || op == QueryWhere.PredicateOperator.Like)
        {
            var text = Expression.Constant(value?.ToString() ?? string.Empty);
            Expression asText = member.Type == typeof(string) ? member : Expression.Call(member, nameof(ToString), Type.EmptyTypes);
            // A plain value type can never be null, so the null test is only added for references
            // and nullable types.
            var notNull = member.Type.IsValueType && Nullable.GetUnderlyingType(member.Type) == null
                ? (Expression)Expression.Constant(true)
                : Expression.NotEqual(member, Expression.Constant(null, member.Type));
            return Expression.AndAlso(notNull, Expression.Call(asText, typeof(string).GetMethod(nameof(string.Contains), new[] { typeof(string) }), text));
        }

        // Typing the constant as the member's type lets an int? member compare with an int value;
        // a null value makes Equal a null test.
        var constant = Expression.Constant(ConvertTo(value, member.Type), member.Type);
        return op switch
        {
            QueryWhere.PredicateOperator.Equal => Expression.Equal(member, constant),
            QueryWhere.PredicateOperator.NotEqual => Expression.NotEqual(member, constant),
            QueryWhere.PredicateOperator.GreaterThan => Order(member, constant, ExpressionType.GreaterThan),
            QueryWhere.PredicateOperator.GreaterThanOrEqual => Order(member, constant, ExpressionType.GreaterThanOrEqual),
            QueryWhere.PredicateOperator.LessThan => Order(member, constant, ExpressionType.LessThan),
            QueryWhere.PredicateOperator.LessThanOrEqual => Order(member, constant, ExpressionType.LessThanOrEqual),
            _ => throw new NotSupportedException($"Operator {op} is not supported."),
        };
    }

    /// <summary>Ordering comparisons; text compares with string.Compare.</summary>
    private static Expression Order(Expression member, Expression constant, ExpressionType type)
    {
        if (member.Type != typeof(string))
            return Expression.MakeBinary(type, member, constant);
        // Strings have no ordering operators in expression trees, so the Compare result is set
        // against 0: "b" > "a" becomes Compare(x, "a") > 0.
        var compare = Expression.Call(typeof(string).GetMethod(nameof(string.Compare), new[] { typeof(string), typeof(string) }), member, constant);
        return Expression.MakeBinary(type, compare, Expression.Constant(0));
    }

    private static object ConvertTo(object value, Type type)
    {
        if (value == null)
            return null;
        var target = Nullable.GetUnderlyingType(type) ?? type;
        if (target.IsInstanceOfType(value))
            return value;
        // Enum names parse ignoring case; numbers go through ToObject.
        if (target.IsEnum)
            return value is string name ? Enum.Parse(target, name, true) : Enum.ToObject(target, value);
        if (target == typeof(Guid))
            return Guid.Parse(value.ToString());
        var converter = TypeDescriptor.GetConverter(target);
        // Text converts with the invariant culture, so "1.5" reads the same on any server culture.
        if (value is string s && converter.CanConvertFrom(typeof(string)))
            return converter.ConvertFromInvariantString(s);
        return System.Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static IOrderedQueryable<T> Sort<T>(IQueryable<T> query, string path, bool descending, bool thenBy, IDictionary<string, string> propertyNameMapping = null)
    {
        var parameter = Expression.Parameter(typeof(T), "x");
        var member = Member(parameter, path, propertyNameMapping);
        var lambda = Expression.Lambda(member, parameter);
        string method = (thenBy ? "ThenBy" : "OrderBy") + (descending ? "Descending" : string.Empty);
        // Generic arguments T and the member's type make the key typed exactly rather than boxed
        // to object.
        var call = Expression.Call(typeof(Queryable), method, new[] { typeof(T), member.Type }, query.Expression, Expression.Quote(lambda));
        return (IOrderedQueryable<T>)query.Provider.CreateQuery<T>(call);
    }
}
