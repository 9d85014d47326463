/*
 * Declares load by primary key and save for ComponentVarField records on top of IBaseRepository.
 * Unlike the custom-definitions repository, it offers no query or count overloads.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Configuration;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{
	/// <summary>
	/// The repository that SqlComponentVarFieldsRepository implements.
	/// </summary>
	public interface IComponentVarFieldsRepository : IBaseRepository
	{
		/// <summary>
		/// The two loads differ only by the isQueryControlFields flag; the one-argument form leaves
		/// that choice to the implementation.
		/// </summary>
		ComponentVarField LoadByPrimaryKey(global::System.Guid primaryKeyValue);
		ComponentVarField LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields);
		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ComponentVarField componentVarField);
		/// <summary>
		/// Save takes one record or a list, and each call is reported through a single
		/// CoreErrorInfo.
		/// </summary>
		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ComponentVarField> componentVarFields);
	}
}
