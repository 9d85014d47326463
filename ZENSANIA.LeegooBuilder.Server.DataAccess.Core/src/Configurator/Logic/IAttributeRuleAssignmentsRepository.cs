/*
 * Declares the data-access contract for attribute rule assignments. It offers only key lookups,
 * with or without the isQueryControlFields flag, and saves of one assignment or a list, each
 * returning a CoreErrorInfo. There is no load for a collection here, so a caller must know each
 * assignment's key.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic
{
	/// <summary>
	/// The repository that SqlAttributeRuleAssignmentsRepository implements.
	/// </summary>
	public interface IAttributeRuleAssignmentsRepository : IBaseRepository
	{
		/// <summary>
		/// The only read path in this interface: a single assignment by its key.
		/// </summary>
		AttributeRuleAssignment LoadByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// Same key lookup with the flag passed explicitly.
		/// </summary>
		AttributeRuleAssignment LoadByPrimaryKey(Guid primaryKeyValue, Boolean isQueryControlFields);
		CoreErrorInfo Save(AttributeRuleAssignment attributeRuleAssignment);
		/// <summary>
		/// Saves a list of assignments in one call and returns one CoreErrorInfo.
		/// </summary>
		CoreErrorInfo Save(IList<AttributeRuleAssignment> attributeRuleAssignments);
	}
}
