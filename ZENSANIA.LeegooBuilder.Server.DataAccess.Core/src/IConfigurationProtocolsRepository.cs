/*
 * Declares the data access for configuration protocols: loading them by proposal or by primary
 * key, deleting by a reference id, and saving one protocol or a list of them, with save and delete
 * results returned as CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// The repository that SqlConfigurationProtocolsRepository implements.
	/// </summary>
	public interface IConfigurationProtocolsRepository : IBaseRepository
	{
		IEnumerable<ConfigurationProtocol> LoadByProposal(Guid internalProposalID);
		CoreErrorInfo DeleteByReferenceID(Guid referenceID);
		ConfigurationProtocol LoadByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// This overload adds a flag for whether control fields are queried; the one-argument
		/// overload leaves that choice to the implementer.
		/// </summary>
		ConfigurationProtocol LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfigurationProtocol configurationProtocol);
		CoreErrorInfo Save(IList<ConfigurationProtocol> configurationProtocols);
	}
}
