/*
 * Creates new dictionary entries for element classes, attributes, elements, attribute range values
 * and data groups. Each method gets the matching repository through the IdentityService inherited
 * from ServiceBase, passes its ID unchanged to that repository's NewDictionaryEntry and returns
 * the result as is. The service keeps no state of its own beyond what its base class holds.
 */
using Autofac;

using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
// using ZENSANIA.LeegooBuilder.Common.Security.AccessControl;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Dictionary;

[IsScriptRelevant]
public class DictionaryService(IIdentityService identityService) : ServiceBase(identityService), IDictionaryService
{
    /// <summary>
    /// The repository is looked up on every call rather than kept in a field. This pattern is the
    /// same in all five methods.
    /// </summary>
    public ElementClassDictionaryEntry NewElementClassDictionaryEntry(Guid internalClassificationID) => IdentityService.Repository<IElementClassDictionaryRepository>().NewDictionaryEntry(internalClassificationID);

    public AttributeDictionaryEntry NewAttributeDictionaryEntry(Guid localAttributeID) => IdentityService.Repository<IAttributeDictionaryRepository>().NewDictionaryEntry(localAttributeID);

    public ElementDictionaryEntry NewElementDictionaryEntry(Guid internalElementID) => IdentityService.Repository<IElementDictionaryEntriesRepository>().NewDictionaryEntry(internalElementID);

    public AttributeRangeValueDictionaryEntry NewAttributeRangeValueDictionaryEntry(Guid attributeRangeValueID) => IdentityService.Repository<IAttributeRangeValueDictionaryRepository>().NewDictionaryEntry(attributeRangeValueID);

    public DataGroupDictionaryEntry NewDataGroupDictionaryEntry(Guid dataGroupID) => IdentityService.Repository<IDataGroupDictionaryRepository>().NewDictionaryEntry(dataGroupID);
}
