/*
 * Declares data access for company custom definition values: load one company's values in a given
 * language, create a value bound to a company, load one by primary key, and save one value or a
 * list.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
	public interface ICompanyCustomDefinitionValuesRepository : IBaseRepository
	{
		#region Methods

		CompanyCustomDefinitionValues LoadByCompanyID(Guid CompanyID, string language);

		CompanyCustomDefinitionValueItem NewCompanyCustomDefinitionValueItem(Guid CompanyID);

		#region BusinessObject

		CompanyCustomDefinitionValueItem? LoadByPrimaryKey(Guid primaryKey);
	
		CompanyCustomDefinitionValueItem? LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(CompanyCustomDefinitionValueItem companyCustomDefinitionValueItem);
		
		CoreErrorInfo Save(IList<CompanyCustomDefinitionValueItem> companyCustomDefinitionValueItem);

		#endregion

		#endregion
	}
}
