/*
 * Contract for Guidefs dictionaries, loadable per configurator version or per configurator GUI
 * definition, with single-entry lookup by Guid and single or batch saving.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    public interface IGuidefsDictionaryRepository : IBaseRepository
    {
        GuidefsDictionary Load(Guid configuratorVersionID);
        /// <summary>
        /// Keyed by a GUI definition Guid instead of a configurator version Guid.
        /// </summary>
        GuidefsDictionary LoadByGuiDefinition(Guid configuratorGUIDefinitionID);

		GuidefsDictionaryEntry LoadByPrimaryKey(Guid primaryKey);
		GuidefsDictionaryEntry LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(GuidefsDictionaryEntry guidefsDictionaryEntry);
		CoreErrorInfo Save(IList<GuidefsDictionaryEntry> guidefsDictionaryEntry);
	}
}
