/*
 * Extension helpers for Entity Framework queries and entities. They cover a flag test against a
 * string of flag characters, a left outer join built at run time from Queryable methods found by
 * reflection, and a property-by-property entity copy. A projection helper runs a query and copies
 * each projected row back into a new instance of the source type. The join only builds expression
 * trees, which run when the returned query is enumerated.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Linq.Expressions;
using static System.Linq.Queryable;

namespace ZENSANIA.LeegooBuilder.Server.Entities.Helpers;
public static class LinqExtensions
{
	public static IQueryable<TSource> HasFlag<TSource,TEnum>(this IQueryable<TSource> queryable, TEnum @enum) where TEnum: Enum where TSource : IHasFlags
	{ 
		// The enum value becomes a character position in the Flags string.
		int intValue = (int)Convert.ChangeType(@enum, typeof(int));
		// For a value of 3 the pattern is "___1%": any three characters, then '1', then anything.
		// So it matches when the fourth character (index 3) is '1'.
		var pattern = new string('_', intValue) + "1%";
		// The length test keeps strings that are too short to hold the position out of the match.
		return queryable.Where(p =>  p.Flags.Length > intValue && EF.Functions.Like(p.Flags, pattern));
	}

	public static IQueryable<TResult> LeftOuterJoin<TOuter, TInner, TKey, TResult>(this IQueryable<TOuter> outer,
		IQueryable<TInner> inner,
		Expression<Func<TOuter, TKey>> outerKeySelector,
		Expression<Func<TInner, TKey>> innerKeySelector,
		Expression<Func<TOuter, TInner, TResult>> resultSelector)
	{
		// Of the three-parameter SelectMany overloads, the shortest signature text is taken. This
		// skips the variant whose collection selector also receives an Int32 index.
		var selectManyMethod = typeof(Queryable).GetMethods()
			.Where(x => x.Name == "SelectMany" && x.GetParameters().Length == 3)
			.OrderBy(x => x.ToString().Length)
			.ToList()
			.First(); // workaround to get SelectMany(3) method

		// The first two-parameter Select found is used further down with a one-argument lambda
		// that projects Item2 from each pair.
		var selectManyMethodWithResultSelector = typeof(Queryable).GetMethods().First(x => x.Name == "Select" && x.GetParameters().Length == 2);
		var whereMethod = typeof(Queryable).GetMethods().First(x => x.Name == "Where" && x.GetParameters().Length == 2);
		var groupJoinMethod = typeof(Queryable).GetMethods().First(x => x.Name == "GroupJoin" && x.GetParameters().Length == 5);
		// The single-parameter DefaultIfEmpty turns an empty group into a one-element sequence
		// holding default(TInner), which is what makes the join "outer".
		var defaultIfEmptyMethod = typeof(Queryable).GetMethods().First(x => x.Name == "DefaultIfEmpty" && x.GetParameters().Length == 1);

		// Each Tuple<TOuter, IQueryable<TInner>> carries one outer element together with its
		// matching inner group.
		var optionalInnerType = typeof(Tuple<,>).MakeGenericType(typeof(TOuter), typeof(IQueryable<>).MakeGenericType(typeof(TInner)));
		var lambdaParam = Expression.Parameter(typeof(TOuter));
		var groupParam = Expression.Parameter(typeof(IEnumerable<TInner>));

		// Builds (outer, group) => new Tuple(outer, group cast to IQueryable then DefaultIfEmpty).
		// The property list lets a query provider see which member each argument fills.
		var groupJoinResultSelector = Expression.Lambda(
			Expression.New(optionalInnerType.GetConstructor(optionalInnerType.GetGenericArguments()),
				new Expression[] {
				lambdaParam,
				Expression.Call(null, defaultIfEmptyMethod.MakeGenericMethod(typeof(TInner)),
					Expression.Convert(groupParam, typeof(IQueryable<TInner>))) }, optionalInnerType.GetProperties()),
						lambdaParam, groupParam);

		// GroupJoin is only described here: outer and inner enter the tree as constants, and
		// nothing runs until the final query is enumerated.
		var groupJoinMethodCall = Expression.Call(null, groupJoinMethod.MakeGenericMethod(typeof(TOuter), typeof(TInner), typeof(TKey), optionalInnerType), new Expression[] {
				Expression.Constant(outer),
				Expression.Constant(inner),
				outerKeySelector,
				innerKeySelector,
				groupJoinResultSelector
			});

		var o = Expression.Parameter(optionalInnerType);
		var i = Expression.Parameter(typeof(TInner));

		// o => o.Item2 is the collection selector that flattens each padded group.
		var selector = Expression.Lambda(Expression.Convert(Expression.MakeMemberAccess(o, optionalInnerType.GetProperty("Item2")), typeof(IEnumerable<TInner>)), o);


		// (o, i) => new Tuple(o.Item1, i) pairs each outer element with one inner element, or with
		// the default when the group was empty.
		var correlationResultSelector = Expression.Lambda(Expression.New(typeof(Tuple<,>).MakeGenericType(typeof(TOuter), typeof(TInner)).GetConstructor(new[] { typeof(TOuter), typeof(TInner) }),
														  new Expression[] {
															  Expression.MakeMemberAccess(o, optionalInnerType.GetProperty("Item1")),
															  i },
														  typeof(Tuple<,>).MakeGenericType(typeof(TOuter), typeof(TInner)).GetProperties()), o, i);

		var composite = selectManyMethod.MakeGenericMethod(optionalInnerType, typeof(TInner), typeof(Tuple<,>).MakeGenericType(typeof(TOuter), typeof(TInner)));
		
		// The group join flattened into (outer, inner-or-default) pairs.
		var compositeCall = Expression.Call(null, composite, groupJoinMethodCall, selector, correlationResultSelector);

		var correctingParSel = Expression.Parameter(typeof(Tuple<TOuter, TInner>));
		var selectOne = (Expression)Expression.MakeMemberAccess(correctingParSel, correctingParSel.Type.GetProperty("Item2"));
		
		var correctingParameter = Expression.Parameter(typeof(TOuter));

		// Invokes outer.SelectMany(x => pairs.Where(t => x == t.Item1).Select(t => t.Item2),
		// resultSelector). Each outer element is thus matched with its own pairs through
		// Expression.Equal, and resultSelector receives (outer, inner-or-default).
		var result = selectManyMethod.MakeGenericMethod(typeof(TOuter), typeof(TInner), typeof(TResult)).Invoke(null, new object[] {
										outer,
										Expression.Lambda(Expression.Convert(Expression.Call(null,
																selectManyMethodWithResultSelector.MakeGenericMethod(typeof(Tuple<TOuter, TInner>),typeof(TInner)), new Expression[] {
																	Expression.Call(null, whereMethod.MakeGenericMethod(typeof(Tuple<TOuter, TInner>)), new Expression[] {
																	compositeCall,
																	Expression.Lambda(Expression.Equal(correctingParameter,Expression.MakeMemberAccess(correctingParSel , correctingParSel.Type.GetProperty("Item1"))), correctingParSel)
																	}), Expression.Lambda(selectOne, correctingParSel) })
																	, typeof(IEnumerable<TInner>)),
															correctingParameter),
										resultSelector });
		return (IQueryable<TResult>)result;
	}

	/// <summary>
	/// Copies all readable and writable not mapped properties veriables from source to a new entity and returns it.
	/// </summary>
	/// <returns>Entity copy of source.</returns>
	public static TEntity ShallowCopyEntity<TEntity>(this TEntity source)
			   where TEntity : class, new()
	{
		// Get properties that are read/write and not marked with NotMappedAttribute
		var sourceProperties = typeof(TEntity)
				.GetProperties()
				.Where(p => p.CanRead && p.CanWrite && p.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute), true).Length == 0);

		// 2. Create new instance of entity 
		TEntity shallowCopy = new();

		// 3. Copy each property
		foreach ( var sourceProp in sourceProperties )
		{
			// Values are assigned as they are, so reference-typed properties end up shared between
			// source and copy.
			sourceProp.SetValue(shallowCopy, sourceProp.GetValue(source, null), null);
		}
		return shallowCopy;
	}

	/// <summary>
	/// Runs the projection in the database, then copies each projected property into a new TSource
	/// by name. TResult properties with no same-named TSource property are skipped by the
	/// null-conditional call. TSource needs a public parameterless constructor for
	/// Activator.CreateInstance.
	/// </summary>
	public static async Task<List<TSource>> ToListWithSelect<TSource,TResult>(this IQueryable<TSource> queryable, Expression<Func<TSource, TResult>> predicate) where TSource : class
	{
		var result = await queryable.Select(predicate).ToListAsync();
		List<TSource> returnValue = new();
		var sourceProperties = typeof(TSource).GetProperties();
		var destinationProperties  = typeof(TResult).GetProperties().Select(x => new { Destination = x, Source = sourceProperties.FirstOrDefault(y => y.Name == x.Name) }).ToList();
		foreach ( var item in result )
		{
			TSource destination = Activator.CreateInstance<TSource>();
			foreach ( var t in destinationProperties )
			{
				var sourceValue = t.Destination.GetValue(item);
				// SetValue throws if the projected value's type cannot be assigned to the TSource
				// property.
				t.Source?.SetValue(destination, sourceValue);
			}
			returnValue.Add( destination );
		}
		return returnValue;

	}
	/// <summary>
	/// The same projection and name-based copy as the IQueryable overload, taking an already
	/// ordered query.
	/// </summary>
	public static async Task<List<TSource>> ToListWithSelect<TSource, TResult>(this IOrderedQueryable<TSource> queryable, Expression<Func<TSource, TResult>> predicate) where TSource : class
	{
		var result = await queryable.Select(predicate).ToListAsync();
		List<TSource> returnValue = new();
		var sourceProperties = typeof(TSource).GetProperties();
		var destinationProperties = typeof(TResult).GetProperties().Select(x => new { Destination = x, Source = sourceProperties.FirstOrDefault(y => y.Name == x.Name) }).ToList();
		foreach ( var item in result )
		{
			TSource destination = Activator.CreateInstance<TSource>();
			foreach ( var t in destinationProperties )
			{
				var sourceValue = t.Destination.GetValue(item);
				t.Source?.SetValue(destination, sourceValue);
			}
			returnValue.Add( destination );
		}
		return returnValue;

	}
}
