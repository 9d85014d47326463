/*
 * Defines how rule condition attributes are read and written: fetch one by its Guid key, or
 * persist one or a whole list, with each Save returning a CoreErrorInfo. Through IBaseRepository,
 * callers also get that interface's members.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic
{
	/// <summary>
	/// The repository that SqlRuleConditionAttributesRepository implements.
	/// </summary>
	public interface IRuleConditionAttributesRepository : IBaseRepository
	{
		RuleConditionAttribute LoadByPrimaryKey(global::System.Guid primaryKeyValue);
		RuleConditionAttribute LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(RuleConditionAttribute ruleConditionAttribute);
		/// <summary>
		/// The list overload returns a single CoreErrorInfo for the whole batch rather than one
		/// result per item.
		/// </summary>
		CoreErrorInfo Save(IList<RuleConditionAttribute> ruleConditionAttributes);
	}
}
