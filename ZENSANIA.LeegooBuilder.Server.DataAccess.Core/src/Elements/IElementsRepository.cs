using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using REA=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using SYS=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    /// <summary>
    /// Main element repository: loading, filtering, attribute values, calculation data, copying and
    /// deleting elements.
    /// </summary>
    public interface IElementsRepository : IBaseRepository
    {
        void LoadElementOfConfigurationitem(REA.ConfigurationItem confItem);
        /// <summary>
        /// Looks up by the string element ID, not by the internal Guid.
        /// </summary>
        Element LoadByElementID(string elementID);
        void LoadCustomDefinitionValues(Element element);
        /// <summary>
        /// referenceDate selects the data valid at that date; it may be null.
        /// </summary>
        Element LoadByInternalElementID(Guid internalElementID, DateTime? referenceDate = null);

        /// <summary>
        /// Gets all elements from the database
        /// </summary>
        /// <returns>Elements object</returns>
        Elements GetElements();

        /// <summary>
        /// Gets all elements from the database filtered by different parameters
        /// </summary>
        /// <param name="filterElement">FilterQuery element filters</param>
        /// <returns>fertiges mit Counts bestücktes ElementsResponse Object</returns>
        ElementsResponse GetElementsWithFilter(FilterQuery filterElement);

        /// <summary>
        /// Loads only the element headers.
        /// </summary>
        Elements GetHeaders();

        Elements GetFreeElements();

        CrossReferenceInfo GetCrossReferenceInfo(Guid elementID);
        // ungenutzte Elemente holen
        ListOfUnusedInfo GetUnusedInfoAll(string language);
        // ungenutzte Elemente holen gefiltert
        ListOfUnusedInfo GetUnusedInfoFiltered(FilterQuery filterElement, string language);

        /// <summary>
        /// Creates a new unsaved element.
        /// </summary>
        Element NewElement();

        bool ElementIDExists(string elementID);

        // Elemente ohne Beschreibung holen
        [Obsolete]
        ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoAll(string language);
        // Elemente ohne Beschreibung holen gefilter
        [Obsolete]
        ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoFiltered(FilterQuery filterElement, string language);
        /// <summary>
        /// The languageList overloads replace the obsolete methods above.
        /// </summary>
        ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoAll(string language, IList<string> languageList);
        ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoFiltered(FilterQuery filterElement, string language, IList<string> languageList);

        /// <summary>
        /// Holt die CalculationNames aus der Datenbank
        /// IMPORTANT: Performancewarning!
        /// </summary>
        /// <returns>list of strinngs containig the calculationStammnames</returns>
        IList<string> GetCalculationViewNames(Guid userID);

        /// <summary>
        /// Column definitions for a calculation view, depending on language and user.
        /// </summary>
        IList<SYS.ViewColumnDefinition> GetCalculationColumnDefinitions(string viewName, string language, Guid userID);

        /// <summary>
        /// defaultLanguage is the fallback language for the values.
        /// </summary>
        ElementAttributeValues GetElementAttributeValues(Guid elementID, string language, string defaultLanguage);

        /// <summary>
        /// Batch form that returns attribute values keyed by element ID.
        /// </summary>
        IDictionary<Guid, ElementAttributeValues> GetElementAttributeValuesForElements(IEnumerable<Guid> elementIDs, string language, string defaultLanguage);

        /// <summary>
        /// Limits the result to the named local attributes.
        /// </summary>
        ElementAttributeValues GetElementAttributeValues(Guid elementID, string language, string defaultLanguage, IList<string> localAttributeNames);

        /// <summary>
        /// Holt alle Elementattributewerte für ein Angebot Denen über die AttributeDefinition hinterlegt sind
        /// </summary>
        /// <param name="internalProposalID">Angebot um welches es geht</param>
        /// <param name="language">angefragte Sprache</param>
        /// <param name="defaultLanguage">Default Sprache für RTF Felder</param>
        /// <returns>Enumerable of ElementAttributeValues</returns>
        IDictionary<Guid, ElementAttributeValues> GetElementAttributeValuesByProposal(Guid internalProposalID, string language, string defaultLanguage);
        /// <summary>
        /// Same as the proposal load, limited to the named local attributes.
        /// </summary>
        IDictionary<Guid, ElementAttributeValues> GetElementAttributeValuesByProposal(Guid internalProposalID, string language, string defaultLanguage, IList<string> localAttributeNames);

        /// <summary>
        /// Narrows the proposal load to the given components and internal element IDs.
        /// </summary>
        IDictionary<Guid, ElementAttributeValues> GetElementAttributeValuesByConfigurationItems(
            Guid internalProposalID,
            string language, string defaultLanguage, IList<Guid> componentIDs, IList<Guid> internalElementIDs);
        /// <summary>
        /// Same as the overload above, also limited to the named local attributes.
        /// </summary>
        IDictionary<Guid, ElementAttributeValues> GetElementAttributeValuesByConfigurationItems(
            Guid internalProposalID,
            string language, string defaultLanguage, IList<Guid> componentIDs, IList<Guid> internalElementIDs, IList<string> localAttributeNames);

        /// <summary>
        /// Sets the field Inactive in Element_AttributeValue to 0 or 1.
        /// </summary>
        /// <param name="active">Reversed Inactive field.</param>
        /// <returns>CoreErrorInfo if something went wrong.</returns>
        CoreErrorInfo SwitchLocalAttributeValue(bool active, Guid internalElementID, Guid internalAttributeID);

        /// <summary>
        /// Saves a single attribute value for an element.
        /// </summary>
        /// <param name="item">AttributeValue that should be changed or inserted, include internalelementID, internalattribute ID depending of the valuetype a value</param>
        /// <param name="defaultLanguage">Optional language which should be used as default language for saving translation,
        /// Implicit translation-Tables used for ValueRTF data</param>
        /// <returns>SaveElementAttributeValueResponse including error information</returns>
        SaveElementAttributeValueResponse Save(ElementAttributeValue item, string defaultLanguage);

        /// <summary>
        /// Copies Elements based on an unique internal Element ID and replaces some Element-IDs 
        /// </summary>
        /// <param name="copyFromInternalElementID">Alias</param>
        ElementsResponse Copy(Guid copyFromInternalElementID, CopyElementSettings copySettings);

        /// <summary>
        /// gets the basic fields of all elements matching the given filter and the caller's user rights
        /// </summary>
        /// <param name="filter">parameters for filtering and sorting</param>
        /// <returns>IList`1 of ElementInfo</returns>
        IList<ElementInfo> GetElementInfos(FilterQuery filter);

        /// <summary>
        /// Counts all elements matching the filter and the caller's user rights
        /// </summary>
        int GetElementsCount(FilterQuery filter);

        /// <summary>
        /// Gets the primary Keys for the given CatalogID
        /// </summary>
        /// <param name="catalogueID">CatalogueID</param>
        /// <returns>List of Primary Keys</returns>
        IList<Guid> GetPrimaryKeysByCatalogueID(string catalogueID);

        /// <summary>
        /// Gets the primary Keys for the given ElementID
        /// </summary>
        /// <param name="elementID">Element ID</param>
        /// <returns>List of Primary Keys</returns>
        IList<Guid> GetPrimaryKeysByElementID(string elementID);

        /// <summary>
        /// Fills the calculation data of the passed element for the reference date.
        /// </summary>
        void LoadStammCalculationItem(Element element, DateTime? referenceDate);

        /// <summary>
        /// Deletes several elements by internal ID in one call.
        /// </summary>
        CoreErrorInfo DeleteElements(IList<Guid> internalElementIDs);

		/// <summary>
		/// Looks up a single element by its Guid key.
		/// </summary>
		Element LoadByPrimaryKey(Guid primaryKey);
		Element LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(Element element);
		CoreErrorInfo Save(IList<Element> element);
	}
}
