using System.Reflection;
using AutoMapper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;

internal static class MappingExtensions
{
	/// <summary>
	/// Ignores every destination member that has no source member of the same name, so those with one still get mapped.
	/// </summary>
	public static IMappingExpression<TSource, TDest> IgnoreAllUnmapped<TSource, TDest>(this IMappingExpression<TSource, TDest> expression)
	{
		expression.ForAllMembers(delegate(IMemberConfigurationExpression<TSource, TDest, object> opt)
		{
			if (typeof(TSource).GetMember(opt.DestinationMember.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).Length == 0)
			{
				opt.Ignore();
			}
		});
		return expression;
	}
}
