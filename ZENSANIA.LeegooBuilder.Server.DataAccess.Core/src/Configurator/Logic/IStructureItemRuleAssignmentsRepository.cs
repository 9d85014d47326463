/*
 * Defines how structure item rule assignments are read and written: fetch one by its Guid key, or
 * persist one or a list, with each Save returning a CoreErrorInfo. IBaseRepository's members are
 * inherited.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic
{
	/// <summary>
	/// The repository that SqlStructureItemRuleAssignmentsRepository implements.
	/// </summary>
	public interface IStructureItemRuleAssignmentsRepository : IBaseRepository
	{
		/// <summary>
		/// The entity type is written with its namespace path, so it binds to the
		/// StructureItemRuleAssignment in this Logic namespace no matter which types the using
		/// directives bring in, such as those from MapBuilder.
		/// </summary>
		DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment LoadByPrimaryKey(Guid primaryKeyValue);
		DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment structureItemRuleAssignment);
		CoreErrorInfo Save(IList<DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment> structureItemRuleAssignments);
	}
}
