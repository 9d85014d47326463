/*
 * Contract for template set headers with several load flavours: per language, company and business
 * field, rough or smooth variants, all headers, or only those without a locked document template.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public interface ITemplateSetHeadersRepository : IBaseRepository
    {
        TemplateSetHeaders Load(string Language, Guid CompanyID, int BusinessField);
        /// <summary>
        /// Only load taking a withLocked switch, and it has no company or business field argument.
        /// </summary>
        TemplateSetHeaders LoadRough(string Language, bool withLocked);
        TemplateSetHeaders LoadSmooth(string Language, Guid CompanyID, int BusinessField);
        TemplateSetHeaders Load();
        TemplateSetHeaders LoadWithoutLockedDocumentTemplate();

		TemplateSetHeaderItem LoadByPrimaryKey(Guid primaryKey);
		TemplateSetHeaderItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(TemplateSetHeaderItem templateSetHeaderItem);
		CoreErrorInfo Save(IList<TemplateSetHeaderItem> templateSetHeaderItem);
	}
}
