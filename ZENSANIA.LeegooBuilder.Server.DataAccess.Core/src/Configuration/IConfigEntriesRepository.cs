/*
 * Declares loading and saving of ConfigEntry records over IBaseRepository. It adds a proposal-wide
 * load to the usual primary-key loads, and single or list saves report through CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Data;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Linq;
using global::System;
using Z.ExtensionMethods;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{
	/// <summary>
	/// The repository that SqlConfigEntriesRepository implements.
	/// </summary>
	public interface IConfigEntriesRepository : IBaseRepository
	{
		/// <summary>
		/// Takes the proposal's internal id and returns the entries as
		/// IEnumerable&lt;ConfigEntry&gt; rather than a single item.
		/// </summary>
		IEnumerable<ConfigEntry> LoadByProposal(Guid internalProposalID);
		ConfigEntry LoadByPrimaryKey(global::System.Guid primaryKeyValue);
		ConfigEntry LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfigEntry configEntry);
		CoreErrorInfo Save(IList<ConfigEntry> configEntries);
	}
}
