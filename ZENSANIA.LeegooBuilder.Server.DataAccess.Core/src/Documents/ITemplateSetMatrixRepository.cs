/*
 * Contract for the template set matrix, loadable in full, per template header, or per header,
 * company and business field, or loaded straight into a TemplateSetHeaderItem.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using REA=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public interface ITemplateSetMatrixRepository : IBaseRepository
    {
        TemplateSetMatrix Load(Guid TemplateHeaderID, Guid CompanyID, int BusinessField);

        TemplateSetMatrix Load();

        TemplateSetMatrix LoadByTemplateHeaderID(Guid TemplateHeaderID);

        /// <summary>
        /// Returns nothing, so its result is visible only through HeaderItem.
        /// </summary>
        void LoadToTemplateSetHeaderItem(TemplateSetHeaderItem HeaderItem, Guid CompanyID, int BusinessField);

		TemplateSetMatrixItem LoadByPrimaryKey(Guid primaryKey);
		TemplateSetMatrixItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(TemplateSetMatrixItem templateSetMatrixItem);
		CoreErrorInfo Save(IList<TemplateSetMatrixItem> templateSetMatrixItem);
	}
}
