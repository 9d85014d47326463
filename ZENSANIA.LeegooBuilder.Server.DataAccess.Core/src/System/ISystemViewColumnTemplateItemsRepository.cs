/*
 * Handles view column templates keyed by module name: it lists them, creates one for a module,
 * calls ResetAvailableAttribute (which also returns a list), and loads or saves templates by
 * primary key.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public interface ISystemViewColumnTemplateItemsRepository : IBaseRepository
	{
		IList<SystemViewColumnTemplateItem> GetColumnTemplates(string moduleName);

		SystemViewColumnTemplateItem NewColumnTemplate(string moduleName);

		IList<SystemViewColumnTemplateItem> ResetAvailableAttribute(string moduleName);


		SystemViewColumnTemplateItem LoadByPrimaryKey(Guid primaryKey);
		SystemViewColumnTemplateItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		CoreErrorInfo Save(SystemViewColumnTemplateItem systemViewColumnTemplateItem);
		CoreErrorInfo Save(IList<SystemViewColumnTemplateItem> systemViewColumnTemplateItem);
	}
}
