/*
 * Declares data access for company custom definition items: create one, load one by primary key
 * with or without control fields, and save one item or a list, with CoreErrorInfo as the save
 * result.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
	public interface ICompanyCustomDefinitionsRepository : IBaseRepository
	{
		#region Methods

		CompanyCustomDefinitionItem NewCompanyCustomDefinitionItem();

		#region BusinessObject

		CompanyCustomDefinitionItem? LoadByPrimaryKey(Guid primaryKey);
	
		CompanyCustomDefinitionItem? LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(CompanyCustomDefinitionItem companyCustomDefinitionItem);
		
		CoreErrorInfo Save(global::System.Collections.Generic.IList<CompanyCustomDefinitionItem> companyCustomDefinitionItem);

		#endregion

		#endregion
	}
}
