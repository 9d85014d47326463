/*
 * Declares the data-access contract for GUI definitions of a configurator version.
 * LoadGUIDefinitions narrows in three steps: by version ID, then also by language, then also by
 * object type. Single definitions load by key. Saving takes one definition, a whole GUIDefinitions
 * set, or a set written through a caller-supplied TransactionManager.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Collections;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	/// <summary>
	/// The repository that SqlGUIDefinitionsRepository implements.
	/// </summary>
	public interface IGUIDefinitionsRepository : IBaseRepository
	{
		/// <summary>
		/// Takes only the configurator version ID; the next two overloads add language and
		/// objectType as required arguments.
		/// </summary>
		GUIDefinitions LoadGUIDefinitions(global::System.Guid configuratorVersionID);
		GUIDefinitions LoadGUIDefinitions(global::System.Guid configuratorVersionID, string language);
		/// <summary>
		/// Each added string argument is one more criterion; none of the three overloads declares
		/// defaults.
		/// </summary>
		GUIDefinitions LoadGUIDefinitions(global::System.Guid configuratorVersionID, string language, string objectType);
		GUIDefinition LoadByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// Key lookup with an explicit isQueryControlFields flag.
		/// </summary>
		GUIDefinition LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.GUIDefinition gUIDefinition);
		/// <summary>
		/// Saves the whole GUIDefinitions set and returns one CoreErrorInfo.
		/// </summary>
		CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.GUIDefinitions gUIDefinitions);
		/// <summary>
		/// Returns void instead of a CoreErrorInfo. The caller passes the TransactionManager the
		/// save should use.
		/// </summary>
		void Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager trm, Core.Configurator.GUIDefinitions gUIDefinitions);
	}
}
