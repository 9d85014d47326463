/*
 * Declares the data-access operations for component custom definition items on top of
 * IBaseRepository: create, load by primary key, query, count and save. Queries come in three
 * forms: raw where and order-by text, that text plus an IParameterMapper with parameter values, or
 * a FilterQueryBuilder. Every select overload also takes an Action<ComponentCustomDefinitionItem>
 * callback. Saves report through CoreErrorInfo instead of returning items.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{
	/// <summary>
	/// The repository that SqlComponentCustomDefinitionsRepository implements.
	/// </summary>
	public interface IComponentCustomDefinitionsRepository : IBaseRepository
	{
		ComponentCustomDefinitionItem NewComponentCustomDefinitionItem();
		ComponentCustomDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue);
		ComponentCustomDefinitions SelectComponentCustomDefinitions(string @where, string orderby, Action<ComponentCustomDefinitionItem> doForAll);
		ComponentCustomDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		ComponentCustomDefinitions SelectComponentCustomDefinitions(string @where, string orderby, Action<ComponentCustomDefinitionItem> doForAll, bool isQueryControlFields);
		ComponentCustomDefinitions SelectComponentCustomDefinitions(FilterQueryBuilder fqb, Action<ComponentCustomDefinitionItem> doForAll, bool isQueryControlFields);
		/// <summary>
		/// The parameterValues array travels with the where text and is handled through
		/// parameterMapper.
		/// </summary>
		ComponentCustomDefinitions SelectComponentCustomDefinitions(string @where, string orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<ComponentCustomDefinitionItem> doForAll, bool isQueryControlFields);
		ComponentCustomDefinitions SelectComponentCustomDefinitions(FilterQueryBuilder fqb, Action<ComponentCustomDefinitionItem> doForAll);
		ComponentCustomDefinitions SelectComponentCustomDefinitions(string @where, string orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<ComponentCustomDefinitionItem> doForAll);
		/// <summary>
		/// The only select overload with a row limit, given as a long; its other parameters mirror
		/// the parameterized overload above.
		/// </summary>
		ComponentCustomDefinitions SelectComponentCustomDefinitions(long MaxRowNumber, string @where, string orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<ComponentCustomDefinitionItem> doForAll, bool isQueryControlFields);
		CoreErrorInfo Save(ComponentCustomDefinitionItem componentCustomDefinitionItem);
		/// <summary>
		/// The list overload returns one CoreErrorInfo for the whole list, not one per item.
		/// </summary>
		CoreErrorInfo Save(IList<ComponentCustomDefinitionItem> componentCustomDefinitions);
		/// <summary>
		/// Counts accept the same three filter forms as the selects, but take no callback and no
		/// order-by.
		/// </summary>
		Int32 CountComponentCustomDefinitions(FilterQueryBuilder fqb);
		Int32 CountComponentCustomDefinitions(string @where);
		Int32 CountComponentCustomDefinitions(string @where, IParameterMapper parameterMapper, Object[] parameterValues);
	}
}
