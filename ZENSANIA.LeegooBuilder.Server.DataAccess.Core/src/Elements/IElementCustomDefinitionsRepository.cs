/*
 * Contract for element custom definitions: create a new item without any owner argument, fetch one
 * by Guid, and save one or many, each save returning CoreErrorInfo.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    public interface IElementCustomDefinitionsRepository : IBaseRepository
    {
        ElementCustomDefinitionItem NewElementCustomDefinitionItem();

		ElementCustomDefinitionItem LoadByPrimaryKey(Guid primaryKey);
		ElementCustomDefinitionItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(ElementCustomDefinitionItem elementCustomDefinitionItem);
		CoreErrorInfo Save(IList<ElementCustomDefinitionItem> elementCustomDefinitionItem);
	}
}
