/*
 * Declares the element classes contract for loading classes, creating, copying and deleting a
 * class, and listing where a class is in use. Save has three overloads: classes together with
 * attribute definitions, a single item, and a sequence of items.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface IElementClassesService
    {
        /// <summary>
        /// extendedLoading defaults to false.
        /// </summary>
        ElementClasses LoadElementClasses(bool extendedLoading = false);
        CoreErrorInfo Save(ElementClasses classItems, IList<AttributeDefinitionItem> attrItems);
        CoreErrorInfo Save(ElementClassItem elementClassItem);
        CoreErrorInfo DeleteElementClass(Guid internalClassificationID, DeleteByPrimaryKeySettings settings);
        /// <summary>
        /// The new item comes back through an out parameter, with the outcome as an
        /// OperationResult.
        /// </summary>
        OperationResult NewElementClassItem(out ElementClassItem elementClassItem);
        CoreErrorInfo Save(IEnumerable<ElementClassItem> items);
        ElementClassItemResponse Copy(Guid copyFromClassificationID, string description, string language);
        /// <summary>
        /// language is optional and defaults to null.
        /// </summary>
        IList<ElementClassItemInUse> GetElementClassesInUse(Guid internalClassificationID, string language = null);
    }
}
