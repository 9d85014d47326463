/*
 * Defines how rule headers are read and written: all headers of one configurator as a single
 * RuleHeaders collection, one header by its Guid key, and saving one or many. Each Save returns a
 * CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Collections;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic
{
	/// <summary>
	/// The repository that SqlRuleHeadersRepository implements.
	/// </summary>
	public interface IRuleHeadersRepository : IBaseRepository
	{
		/// <summary>
		/// version and ruleHeaderLogicType both default to null, so Load(configuratorID) on its own
		/// passes null for each; what a null filter means is left to the implementing class.
		/// </summary>
		RuleHeaders Load(global::System.Guid configuratorID, string version = null, RuleHeaderLogicType? ruleHeaderLogicType = null);
		RuleHeader LoadByPrimaryKey(global::System.Guid primaryKeyValue);
		RuleHeader LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(RuleHeader ruleHeader);
		CoreErrorInfo Save(IList<RuleHeader> ruleHeaders);
	}
}
