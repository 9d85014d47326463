using System.Collections;
using System.Linq.Expressions;


namespace ZENSANIA.LeegooBuilder.Server.Entities.Helpers;


public static class QueryableExtensions
{
	/// <summary>
	/// Extension for 'Select' operation on IQueryable source with T projection result
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="queryable">Source IQueryable</param>
	/// <param name="fields">Fields with point separated nested classes</param>
	/// <returns>IQueryable<T></returns>
	public static IQueryable<T> Select<T>(this IQueryable queryable, IEnumerable<string> fields)
		where T : class
	{
		var entityType = queryable.ElementType;
		var dtoType = typeof(T);

		var parameterExpr = Expression.Parameter(entityType, "e");
		var selector = Expression.Lambda(
			GetNewMember(dtoType, parameterExpr, fields.Select(f => f.Split('.'))), parameterExpr);
		return queryable.Provider.CreateQuery<T>(
			Expression.Call(typeof(System.Linq.Queryable), "Select", [entityType, dtoType],
				queryable.Expression, Expression.Quote(selector)));
	}

	/// <summary>
	/// Extension for 'Select' operation on IQueryable source with T projection result
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="queryable">Source IQueryable</param>
	/// <param name="commaSeparatedFields">Comma separated fields without spaces</param>
	/// <returns>IQueryable<T></returns>
	public static IQueryable<T> Select<T>(this IQueryable queryable, string commaSeparatedFields)
		where T : class
	{
		// Fields are trimmed after splitting, so spaces around commas are tolerated.
		return queryable.Select<T>(commaSeparatedFields.Split(',').Select(f => f.Trim()));
	}

	/// <summary>
	/// The key is a whole new T object built from the named fields, in the same way as Select;
	/// the result is the source query sorted, with its own element type.
	/// </summary>
	public static IQueryable OrderBy<T>(this IQueryable queryable, IEnumerable<string> fields)
		where T : class
	{
		var entityType = queryable.ElementType;
		var dtoType = typeof(T);

		var parameterExpr = Expression.Parameter(entityType, "e");
		var selector = Expression.Lambda(
			GetNewMember(dtoType, parameterExpr, fields.Select(f => f.Split('.'))), parameterExpr);
		return queryable.Provider.CreateQuery(
			Expression.Call(typeof(System.Linq.Queryable), "OrderBy", [entityType, dtoType],
				queryable.Expression, Expression.Quote(selector)));
	}

	/// <summary>
	/// Paths are grouped by their segment at the current depth, so "A.B" and "A.C" yield one
	/// binding for A with both B and C inside it.
	/// </summary>
	private static Expression GetNewMember(Type targetType, Expression source, IEnumerable<string[]> memberPaths, int depth = 0)
	{
		// The null constant is only used to resolve member metadata on the target type; it is
		// never evaluated.
		var target = Expression.Constant(null, targetType);
		var memberGroups = from path in memberPaths
						   group path by path[depth]
			into memberGroup
						   select new
						   {
							   memberGroup.Key,
							   Group = memberGroup
						   };
		var bindings =
			memberGroups.Select(memberGroup =>
			{
				var memberName = memberGroup.Key;
				var left = Expression.PropertyOrField(target, memberName);
				var right = Expression.PropertyOrField(source, memberName);
				var subMemberPaths =
					from path in memberGroup.Group
					where depth + 1 < path.Length
					select path;
				// A group where no path goes deeper binds the source member as is; otherwise a
				// nested member initialisation is built one level down.
				var right2 = !subMemberPaths.Any() ? right : GetNewMember(left.Type, right, subMemberPaths, depth + 1);

				var member = left.Member;
				var binding = Expression.Bind(member, right2);


				return binding;
			});
		var body = Expression.MemberInit(Expression.New(targetType), bindings);

		return body;
	}
}
