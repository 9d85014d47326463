/*
 * Declares the data-access contract for a configurator's data cards. Load returns a configurator's
 * ConfiguratorDataCards, optionally for a language. DeleteByAttributeID removes data cards by
 * attribute. Single cards load by key, and cards are saved one at a time or as a list, each save
 * returning a CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	/// <summary>
	/// The repository that SqlConfiguratorDataCardsRepository implements.
	/// </summary>
	public interface IConfiguratorDataCardsRepository : IBaseRepository
	{
		/// <summary>
		/// Calls through this interface that omit language pass null, because optional-parameter
		/// defaults come from the declaration the call binds to.
		/// </summary>
		ConfiguratorDataCards Load(Guid configuratorID, string language = null);
		/// <summary>
		/// This is the only delete method among these repository interfaces. It is keyed by an
		/// attribute's ID, not a card key, and reports its outcome as a CoreErrorInfo.
		/// </summary>
		CoreErrorInfo DeleteByAttributeID(Guid configuratorAttributeID);
		ConfiguratorDataCard LoadByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// Key lookup with an explicit isQueryControlFields flag.
		/// </summary>
		ConfiguratorDataCard LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfiguratorDataCard configuratorDataCard);
		/// <summary>
		/// Saves a list of cards and returns one CoreErrorInfo.
		/// </summary>
		CoreErrorInfo Save(IList<ConfiguratorDataCard> configuratorDataCards);
	}
}
