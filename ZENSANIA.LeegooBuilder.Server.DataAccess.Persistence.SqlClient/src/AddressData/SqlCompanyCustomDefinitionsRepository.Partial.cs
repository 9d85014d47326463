/*
 * Keeps related data in step when company custom definitions are saved. Before a deleted
 * definition is saved, its language custom entries are removed by definition ID. After a modified
 * definition is saved, if the change tracker holds an original CustomPropertyName, that old name
 * is replaced with the current one under "Company.CustomDefinition". Both steps use the
 * transaction manager that the save passes in.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System.CustomDefinitions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData
{
	public partial class SqlCompanyCustomDefinitionsRepository
	{
		partial void BeforeSave(TransactionManager tm, CompanyCustomDefinitionItem companyCustomDefinitionItem)
		{
			// Only deleted items trigger this cleanup. It runs on the same tm as the save, so it
			// shares whatever transaction the caller opened.
			if (companyCustomDefinitionItem.State() == ObjectState.Deleted)
			{
				CommonSqlQueries.DeleteLanguageCustomEntriesByCustomDefinitionId(tm,
					companyCustomDefinitionItem.CompanyCustomDefinitionID);
			}
		}

		partial void AfterSave(TransactionManager tm, CompanyCustomDefinitionItem companyCustomDefinitionItem)
		{
			if (companyCustomDefinitionItem.State() == ObjectState.Modified)
			{
				object customPropertyNameOldValue = null;
			    var originalValues = companyCustomDefinitionItem.ChangeTracker.OriginalValues;
                // If no original value is recorded for CustomPropertyName, no rename happens. The
                // stored value is cast to string for ReplaceFieldName.
                if (originalValues.TryGetValue("CustomPropertyName", out customPropertyNameOldValue))
				{
				    SqlSystemViewsRepository.ReplaceFieldName(tm, "Company.CustomDefinition", companyCustomDefinitionItem.CustomPropertyName,
				        (string) customPropertyNameOldValue, _CoreStartupInfo);
				}
			}
		}
	}
}
