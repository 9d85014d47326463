/*
 * Declares factory methods that each create a new dictionary entry of one kind (element class,
 * attribute, element, attribute range value or data group) from the Guid of the item it belongs
 * to.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface IDictionaryService
    {
        ElementClassDictionaryEntry NewElementClassDictionaryEntry(Guid internalClassificationID);
        AttributeDictionaryEntry NewAttributeDictionaryEntry(Guid localAttributeID);
        ElementDictionaryEntry NewElementDictionaryEntry(Guid internalElementID);
        AttributeRangeValueDictionaryEntry NewAttributeRangeValueDictionaryEntry(Guid attributeRangeValueID);
        DataGroupDictionaryEntry NewDataGroupDictionaryEntry(Guid dataGroupID);
    }
}
