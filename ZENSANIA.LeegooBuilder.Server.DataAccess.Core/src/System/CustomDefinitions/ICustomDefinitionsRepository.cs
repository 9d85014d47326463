/*
 * Manages custom definitions per table type: it loads them, creates a new entry, saves a list and
 * checks whether they exist.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions
{
	public interface ICustomDefinitionsRepository
	{
		CustomDefinitionInfos GetCustomDefinitionsInfos(CustomDefinitionTableType tableType);

		BaseCustomDefinitionInfo NewCustomDefinitionsInfos(CustomDefinitionTableType tableType);

		CoreErrorInfo Save(IList<BaseCustomDefinitionInfo> items);

		/// <summary>
		/// Takes a Guid as well as the table type, unlike the table-wide check below.
		/// </summary>
		Boolean CustomDefinitionValueExists(Guid id, CustomDefinitionTableType tableType);
		Boolean CustomDefinitionExists(CustomDefinitionTableType tableType);
	}
}
