/*
 * Contract for template set descriptions, loadable all at once, per template header, per text
 * module, or per header and text module pair; the three keyed loads also take a language.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using REA=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public interface ITemplateSetDescriptionsRepository : IBaseRepository
    {
        TemplateSetDescriptions LoadByTemplateHeaderID(Guid TemplateHeaderID, string Language);

        /// <summary>
        /// Most specific query: both the header Guid and the text module Guid must be given,
        /// together with the language.
        /// </summary>
        TemplateSetDescriptions Load(Guid TemplateHeaderID, Guid TextModuleID, string Language);

        TemplateSetDescriptions LoadAll();

        TemplateSetDescriptions LoadByTextModulItemID(Guid TextModuleID, string Language);

		TemplateSetDescriptionItem LoadByPrimaryKey(Guid primaryKey);
		TemplateSetDescriptionItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(TemplateSetDescriptionItem templateSetDescriptionItem);
		CoreErrorInfo Save(IList<TemplateSetDescriptionItem> templateSetDescriptionItem);
	}
}
