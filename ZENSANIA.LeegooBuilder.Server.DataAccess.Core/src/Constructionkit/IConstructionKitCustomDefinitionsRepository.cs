/*
 * Defines the data access for construction kit custom definitions. Callers can create a new item,
 * load one by its Guid key, select collections by a where/orderby text or a FilterQueryBuilder,
 * save one or a list (each Save returns a CoreErrorInfo), and count matching rows. Every select
 * overload takes a doForAll callback, and most of them also come with an isQueryControlFields
 * variant.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
	/// <summary>
	/// The repository that SqlConstructionKitCustomDefinitionsRepository implements.
	/// </summary>
	public interface IConstructionKitCustomDefinitionsRepository : IBaseRepository
	{
		ConstructionKitCustomDefinitionItem NewConstructionKitCustomDefinitionItem();
		ConstructionKitCustomDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// doForAll is an Action called with ConstructionKitCustomDefinitionItem, so callers can
		/// adjust each selected item; the where and orderby arguments are passed as text.
		/// </summary>
		ConstructionKitCustomDefinitions SelectConstructionKitCustomDefinitions(string where, string orderby, Action<ConstructionKitCustomDefinitionItem> doForAll);
		ConstructionKitCustomDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		ConstructionKitCustomDefinitions SelectConstructionKitCustomDefinitions(string where, string orderby, Action<ConstructionKitCustomDefinitionItem> doForAll, bool isQueryControlFields);
		ConstructionKitCustomDefinitions SelectConstructionKitCustomDefinitions(FilterQueryBuilder fqb, Action<ConstructionKitCustomDefinitionItem> doForAll, bool isQueryControlFields);
		/// <summary>
		/// Parameterized form: the IParameterMapper and the parameterValues array go to the
		/// implementing class together with the where text, so the values are supplied beside the
		/// filter text instead of inside it.
		/// </summary>
		ConstructionKitCustomDefinitions SelectConstructionKitCustomDefinitions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConstructionKitCustomDefinitionItem> doForAll, bool isQueryControlFields);
		ConstructionKitCustomDefinitions SelectConstructionKitCustomDefinitions(FilterQueryBuilder fqb, Action<ConstructionKitCustomDefinitionItem> doForAll);
		ConstructionKitCustomDefinitions SelectConstructionKitCustomDefinitions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConstructionKitCustomDefinitionItem> doForAll);
		/// <summary>
		/// The widest overload: like the parameterized select, plus a long MaxRowNumber before the
		/// other arguments.
		/// </summary>
		ConstructionKitCustomDefinitions SelectConstructionKitCustomDefinitions(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConstructionKitCustomDefinitionItem> doForAll, bool isQueryControlFields);
		CoreErrorInfo Save(ConstructionKitCustomDefinitionItem constructionKitCustomDefinitionItem);
		CoreErrorInfo Save(IList<ConstructionKitCustomDefinitionItem> constructionKitCustomDefinitions);
		/// <summary>
		/// Counting mirrors the three filter forms of the select overloads, returning an int.
		/// </summary>
		int CountConstructionKitCustomDefinitions(FilterQueryBuilder fqb);
		int CountConstructionKitCustomDefinitions(string where);
		int CountConstructionKitCustomDefinitions(string where, IParameterMapper parameterMapper, object[] parameterValues);
	}
}
