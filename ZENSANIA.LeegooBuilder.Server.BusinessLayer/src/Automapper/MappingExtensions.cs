using AutoMapper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;

internal static class MappingExtensions
{
	/// <summary>
	/// Ignores every destination member, so only members configured after this call get mapped.
	/// </summary>
	public static IMappingExpression<TSource, TDest> IgnoreAllUnmapped<TSource, TDest>(this IMappingExpression<TSource, TDest> expression)
	{
		expression.ForAllMembers(delegate(IMemberConfigurationExpression<TSource, TDest, object> opt)
		{
			opt.Ignore();
		});
		return expression;
	}
}
