/*
 * Loads custom definition values by table type, record ID and language, and saves one entry,
 * returning a CoreErrorInfo.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions
{
	public interface ICustomDefinitionValuesRepository
	{
		CustomDefinitionValueInfos GetCustomDefinitionValuesInfos(CustomDefinitionTableType tableType,
			Guid id,
			string language);
		CoreErrorInfo Save(BaseCustomDefinitionValueInfo item);
	}
}
