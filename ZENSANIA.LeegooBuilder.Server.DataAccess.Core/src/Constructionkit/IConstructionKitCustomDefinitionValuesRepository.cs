/*
 * Defines the data access for the custom definition values of a construction kit. Callers can load
 * all values of one kit for a language, one value by its Guid key, save one or a list (each Save
 * returns a CoreErrorInfo), or count rows that match a filter.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Collections.ObjectModel;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using Z.ExtensionMethods;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
	/// <summary>
	/// The repository that SqlConstructionKitCustomDefinitionValuesRepository implements.
	/// </summary>
	public interface IConstructionKitCustomDefinitionValuesRepository : IBaseRepository
	{
		/// <summary>
		/// Returns the whole ConstructionKitCustomDefinitionValues collection for one kit, not a
		/// single item; the language argument goes to the implementing class along with the Guid.
		/// </summary>
		ConstructionKitCustomDefinitionValues LoadByConstructionKitID(Guid MasterStructureItemID,string language);
		ConstructionKitCustomDefinitionValueItem LoadByPrimaryKey(Guid primaryKeyValue);
		ConstructionKitCustomDefinitionValueItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConstructionKitCustomDefinitionValueItem constructionKitCustomDefinitionValueItem);
		CoreErrorInfo Save(IList<ConstructionKitCustomDefinitionValueItem> constructionKitCustomDefinitionValues);
		/// <summary>
		/// Three ways to count matching rows: a FilterQueryBuilder, a raw where string, or a where
		/// string plus an IParameterMapper and the parameter values it maps.
		/// </summary>
		int CountConstructionKitCustomDefinitionValues(FilterQueryBuilder fqb);
		int CountConstructionKitCustomDefinitionValues(string where);
		int CountConstructionKitCustomDefinitionValues(string where, IParameterMapper parameterMapper, object[] parameterValues);
	}
}
