using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Images;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using CrossReferenceInfo = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.CrossReferenceInfo;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Contains service methods for elements
    /// </summary>
    public interface IElementsService
    {
        /// <summary>
        /// Synchronous and asynchronous forms return the same result type; a caller picks one and
        /// should not mix them for one request.
        /// </summary>
        Result<List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementExternalDocument>> LoadElementExternalDocuments(GetElementExternalDocumentsParameter parameter);
        Task<Result<List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementExternalDocument>>> LoadElementExternalDocumentsAsync(GetElementExternalDocumentsParameter parameter);
        Elements GetElements();
        /// <summary>
        /// The navigation context is optional; when null, only the filter decides which elements
        /// come back.
        /// </summary>
        ElementsResponse GetElementsWithFilter(FilterQuery filterElement, NavigationSource? context = null);

        Elements GetElementsHeaders();
        /// <summary>
        /// Gibt alle freien Elemente zurück.
        /// </summary>
        Elements GetFreeElements();
        /// <summary>
        /// Documents are returned for the language passed in, so the same element can yield
        /// different sets per language.
        /// </summary>
        ElementDocuments GetElementDocuments(Guid elementID, string language);
        CrossReferenceInfo GetCrossReferenceInfo(Guid elementID);
        ListOfUnusedInfo GetUnusedInfoAll(string language);
        ListOfUnusedInfo GetUnusedInfoFiltered(FilterQuery filterElement, string language);
        /// <summary>
        /// With the default of false the new element has no element ID yet; pass true to have one
        /// created and assigned at once.
        /// </summary>
        Element NewElement(bool createAndAssignElementID = false);
        SaveElementResponse Save(Element element);
        /// <summary>
        /// Checks the visible element ID string, not the internal Guid used by most other members.
        /// </summary>
        bool ElementIDExists(string elementID);
        ElementDocuments LazyLoadElementDocuments(Guid elementID, string language);
        /// <summary>
        /// The id is nullable, so callers may pass null when an element document has no stored text
        /// record.
        /// </summary>
        byte[] GetElementDocumentFileData(Guid? stammTextID);
        [Obsolete]
        ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoAll(string language);
        [Obsolete]
        ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoFiltered(FilterQuery filterElement, string language);
        /// <summary>
        /// This overload takes the list of languages to check and supersedes the obsolete
        /// one-language overloads.
        /// </summary>
        ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoAll(string language, IList<string> languageList);
        ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoFiltered(FilterQuery filterElement, string language, IList<string> languageList);
        IList<string> GetViewNames(Guid userID);

        
        /// <summary>
        /// Takes the internal element id, the Guid form rather than the string element ID.
        /// </summary>
        StammCalculationData GetStammCalculationData(Guid internalElementID);      
        IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.ViewColumnDefinition> GetCalculationColumnDefinitions(string viewName, string language, Guid userID);

        
        /// <summary>
        /// Kept only for existing callers; new code goes to CalculationDataService, which owns
        /// calculation data.
        /// </summary>
        [Obsolete("Use CalculationDataService.SaveElementCalculationData() instead")]
        CoreErrorInfo SaveElementCalculationData(IList<StammCalculationDataItem> items);
        [Obsolete("Use CalculationDataService.DeleteElementCalculationData() instead")]
        CoreErrorInfo DeleteElementCalculationData(Guid elementCalculationDataID, bool useIntervalLogic = true);

        [Obsolete("Use CalculationDataService.InsertElementCalculationData() instead")]
        CoreErrorInfo InsertElementCalculationData(StammCalculationDataItem item, bool useIntervalLogic = true);

        [Obsolete("Use CalculationDataService.CopyElementCalculationData() instead")]
        CopyStammCalculationDataItemResponse CopyElementCalculationData(StammCalculationDataItem item, bool useIntervalLogic = true);

        ElementAttributeValues GetElementAttributeValues(Guid elementID, string language);
        /// <summary>
        /// Restricts the local attribute values to the given names; the other overload returns them
        /// all.
        /// </summary>
        ElementAttributeValues GetElementAttributeValues(Guid elementID, string language, IList<string> localAttributeNames);


        /// <summary>
        /// Turns one local attribute on or off for one element, named by internal ids on both
        /// sides.
        /// </summary>
        CoreErrorInfo SwitchLocalAttributeValue(bool active, Guid internalElementID, Guid internalAttributeID);
        SaveElementAttributeValueResponse Save(ElementAttributeValue item);
        ElementsResponse Copy(Guid copyFromInternalElementID, CopyElementSettings copySettings);

        /// <summary>
        /// Runs the creation hook for a new element; sourceElement is set only when the element was
        /// copied from another.
        /// </summary>
        OperationResult FireOnCreateNewElement(Element newElement, Element sourceElement = null);

        ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.ElementDictionaryEntries LoadDictionary(Guid internalElementId);
        IList<ElementInfo> GetElementInfosWithFilter(FilterQuery filter);

        /// <summary>
        /// Returns the parent element for an element
        /// </summary>
        /// <param name="parentInternalElementID">internal element id of the parent element</param>
        /// <returns>Loaded element or null if no parent element was resolved</returns>
        Element GetParentElement(Guid parentInternalElementID);

        /// <summary>
        /// Returns the element price infos (consultant and buyer) for the given elements for the given reference date.
        /// </summary>
        void GetElementPrices(ElementPriceInfoItems elementPriceInfos, DateTime referenceDate);

        
        Element LoadByElementID(string elementID);
        /// <summary>
        /// A null reference date leaves the date choice to the service; a given date selects the
        /// state valid then.
        /// </summary>
        Element LoadByInternalElementID(Guid internalElementID, DateTime? referenceDate = null);

        CoreErrorInfo SaveElementExternalDocument(ElementExternalDocument elementExternalDocument);
        CoreErrorInfo SaveElementExternalDocuments(IList<ElementExternalDocument> elementExternalDocuments);

        IEnumerable<ElementExternalDocument> LoadElementExternalDocuments(Guid internalElementID);

        ImageContainer LoadElementProductImage(Guid internalElementID);
        

        /// <summary>
        /// Returns null when no internal id is found for the element ID string, instead of
        /// throwing.
        /// </summary>
        Guid? LoadInternalElementIDForElementID(string elementID);
        /// <summary>
        /// Erzeugt eine neue neue Tabellenzeile in der Tabelle ElementCalculationData und speichert/berechnet ggf. entsprechende Maße
        /// </summary>
        StammCalculationDataItem CreateElementCalculationData(CreateElementCalculationDataParameters createElementCalculationDataParameters);

        /// <summary>
        /// Tells whether a calculation data field holds a boolean, so callers can render or parse
        /// it as one.
        /// </summary>
        bool RepresentsBooleanValue(string fieldName);


        /// <summary>
        /// Notifys the Core that the Table-Structure of CalculationData has been updated.
        /// </summary>
        void NotifyCalculationDataTableStructureUpdated();
        
        /// <summary>
        /// Deletes all elements in one call and reports failure through one CoreErrorInfo for the
        /// whole list.
        /// </summary>
        CoreErrorInfo DeleteElements(IList<Guid> internalElementIDs);
        /// <summary>
        /// Call after a bulk change to elements so cached element data is refreshed.
        /// </summary>
        void NotifyElementsUpdated();

        /// <summary>
        /// Sets an element lock. In addition to the technical lock, the app intern lock is also set.
        /// </summary>
        /// <param name="lbUsersService">service to user management</param>
        /// <param name="internalElementID">internal id of the element</param>
        /// <param name="lockingMode">locking mode to use. See <see cref="LockingMode"/></param>
        /// <param name="currentClientDetails">details about the current client application</param>
        /// <param name="lockedByUserID">The user id of the user who has the lock. If the lock can be set, then it's the current user otherwise it's the user of the existing, foreign lock</param>
        CoreErrorInfo SetLockOnElement(ILBUsersService lbUsersService,
                               Guid internalElementID,
                               LockingMode lockingMode,
                               ClientDetails currentClientDetails,
                               out Guid? lockedByUserID);

        /// <summary>
        /// Loads documents of every element with no filter, so the result can be large.
        /// </summary>
        ElementDocuments GetAllElementDocuments();
        /// <summary>
        /// Load local attributes for element/language based on element defaults.
        /// If the given language is not available, the Core will try to determine the base language for the element.
        /// </summary>
        ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses.BaseLocalAttributeInfos GetElementBaseLocalAttributeInfos(Guid internalElementId, string language);
        /// <summary>
        /// Like GetElementBaseLocalAttributeInfos(Guid, string) but for a collection of elements
        /// </summary>
        /// <param name="internalElementIds">list of element ids</param>
        /// <param name="language">element language to use</param>
        /// <returns>loaded attributes or empty list</returns>
        ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses.BaseLocalAttributeInfos GetElementBaseLocalAttributeInfosForElements(IEnumerable<Guid> internalElementIds, string language);

        /// <summary>
        /// Returns the base local attribute infos for all patterns in a proposal with respect to the language.
        /// If an element does not exist in the given language, the defaultlanguage is used and the returned ba
        /// SetInLanguage contains the default language instead of the requested language.
        /// </summary>
        IDictionary<Guid, ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses.BaseLocalAttributeInfos> GetElementBaseLocalAttributeInfosByProposal(
            Guid internalProposalID, string language, string defaultLanguage);

        /// <summary>
        /// Returns the base local attribute infos for the given proposal and pre-selected configuration items.
        /// </summary>
        /// <remarks>
        /// Use this method if you already have resolved the component and element ids for the configuration items
        /// of a proposal. If no data is in the proposal (e.g. an update hasn't beed done), the infos will
        /// be loaded from the related construction kit (element). If an element does not exist in the requested
        /// language, the default language is used and the returned base local attribute infos contain the default
        /// language instead of the requested one.
        /// </remarks>
        IDictionary<Guid, ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses.BaseLocalAttributeInfos> GetElementBaseLocalAttributeInfosByConfigurationItems(
            Guid internalProposalID, string language, string defaultLanguage, IDictionary<Guid, Guid> componentAndElementIDs);
    }
}
