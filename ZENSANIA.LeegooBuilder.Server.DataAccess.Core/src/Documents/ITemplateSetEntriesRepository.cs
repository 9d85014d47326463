/*
 * Contract for template set entries, loaded per template header or queried by a
 * Stamm_DGTextModule_ID Guid, plus single-entry lookup and saving.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public interface ITemplateSetEntriesRepository : IBaseRepository
    {
        TemplateSetEntries LoadByTemplateHeaderID(Guid TemplateHeaderID);

        /// <summary>
        /// Returns a collection, not a bool, despite its Exists name.
        /// </summary>
        TemplateSetEntries ExistsStamm_DGTextModule_IDInDGTemplate(Guid guidStamm_DGTextModule_ID);

		TemplateSetEntry LoadByPrimaryKey(Guid primaryKey);
		TemplateSetEntry LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(TemplateSetEntry templateSetEntry);
		CoreErrorInfo Save(IList<TemplateSetEntry> templateSetEntry);
	}
}
