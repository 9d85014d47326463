/*
 * Contract for custom definition values of an element: load an element's values in one language,
 * create a new item bound to an element, and read or save items.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    public interface IElementCustomDefinitionValuesRepository : IBaseRepository
    {
        ElementCustomDefinitionValues LoadByElementID(Guid elementID, string language);
        /// <summary>
        /// Takes the element Guid, so a new item starts out tied to that element.
        /// </summary>
        ElementCustomDefinitionValueItem NewElementCustomDefinitionValueItem(Guid elementID);

		ElementCustomDefinitionValueItem LoadByPrimaryKey(Guid primaryKey);
		ElementCustomDefinitionValueItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(ElementCustomDefinitionValueItem elementCustomDefinitionValueItem);
		CoreErrorInfo Save(IList<ElementCustomDefinitionValueItem> elementCustomDefinitionValueItem);
	}
}
