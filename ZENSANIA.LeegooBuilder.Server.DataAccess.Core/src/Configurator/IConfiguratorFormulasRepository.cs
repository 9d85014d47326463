/*
 * Declares the data-access contract for configurator formulas. Formulas load as a
 * ConfiguratorFormulas set, either for one configurator or with no ID at all. One formula loads by
 * key. Saves take one formula or a list and return a CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	/// <summary>
	/// The repository that SqlConfiguratorFormulasRepository implements.
	/// </summary>
	public interface IConfiguratorFormulasRepository : IBaseRepository
	{
		/// <summary>
		/// Restricts the load to one configurator's ID.
		/// </summary>
		ConfiguratorFormulas Load(Guid configuratorID);
		/// <summary>
		/// Takes no configurator ID, so nothing in the signature limits the result to one
		/// configurator.
		/// </summary>
		ConfiguratorFormulas Load();
		ConfiguratorFormula LoadByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// Key lookup with an explicit isQueryControlFields flag.
		/// </summary>
		ConfiguratorFormula LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfiguratorFormula configuratorFormula);
		/// <summary>
		/// A list save returning a single CoreErrorInfo.
		/// </summary>
		CoreErrorInfo Save(IList<ConfiguratorFormula> configuratorFormulas);
	}
}
