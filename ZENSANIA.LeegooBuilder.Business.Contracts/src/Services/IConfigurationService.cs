using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Annotations;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
	/// <summary>
	/// Contract for building, pricing, moving, replacing and deleting the items of a proposal's
	/// configuration tree, and for keeping specialized descriptions in the dictionary and
	/// complement tables. Several operations come in a synchronous form and an async form taking
	/// the same parameter class, and both forms return the same Result type. Methods that take a
	/// Proposal or Configuration act on that instance rather than on a proposal looked up by id.
	/// </summary>
	public interface IConfigurationService
	{
    /// <summary>The value of the system setting named <paramref name="parameterName"/>; null for an unknown name.</summary>
    System.Threading.Tasks.Task<string> LoadConfigurationParameterValueAsync(string parameterName);

    /// <summary>
    /// Returns the Configuration that is attached to the current Proposal
    /// </summary>
    Result<Configuration> GetPricingConfiguration(GetPricingConfigurationParameters args);
    /// <summary>
    /// Async counterpart of GetPricingConfiguration. It takes the same parameter class, so both
    /// forms are expected to return the same configuration for the same arguments.
    /// </summary>
    System.Threading.Tasks.Task<Result<Configuration>> GetPricingConfigurationAsync(GetPricingConfigurationParameters args);

    /// <summary>
    /// Removes the complete pricing/configuration for the current proposal (Client >> see SetNewPricing())
    /// </summary>
    Result<ResetPricingDataReturnParameter> ResetPricingData(ResetPricingDataParameter args);
    /// <summary>
    /// Async counterpart of ResetPricingData. The reset removes the whole pricing and configuration
    /// of the proposal, not a single branch, so callers should have saved anything they still need
    /// beforehand.
    /// </summary>
    System.Threading.Tasks.Task<Result<ResetPricingDataReturnParameter>> ResetPricingDataAsync(ResetPricingDataParameter args);

    /// <summary>
    /// Async counterpart of SetEditState. It uses the same parameter and return classes as the
    /// synchronous SetEditState, so the outcome is reported inside the Result rather than by an
    /// exception.
    /// </summary>
    System.Threading.Tasks.Task<Result<SetEditStateReturnParameter>> SetEditStateAsync(SetEditStateParameter args);

    /// <summary>
    /// Async counterpart of MoveConfigurationItems. A move is done by deleting the item with its
    /// whole subtree and reinserting it at the target position, so code holding references to the
    /// old tree nodes should re-read the tree afterwards.
    /// </summary>
    System.Threading.Tasks.Task<Result<MoveConfigurationItemsReturnParameters>> MoveConfigurationItemsAsync(MoveConfigurationItemsParameters args);


    /// <summary>
    /// Accumulates all VK fields of a Configuration.
    /// For each configuration item the sum of all subitems is added to the VK Field.
    /// For global attributes the sum is calculated by itself
    /// </summary>
    /// <param name="configuration"></param>
    /// <param name="vkFields"></param>
    void Accumulate(Configuration configuration, string vkFields);

    /// <summary>
    /// Calculates all SubTotal VK fields of a Configuration.
    /// For each configuration item the sum of all higher items is added to the VK Field.
    /// That way you can see the SubTotal of a certain level and the GrandTotal at level 1
    /// </summary>
    /// <param name="configuration"></param>
    /// <param name="vkFields"></param>
    void CalculateSubTotals(Configuration configuration, string vkFields);

    /// <summary>
    /// Retrieves the substituted description for the given ConfigurationItem if the configuration item
    /// has attributes, otherwise the configuration items DescriptionLong will be returned
    /// Language param is maintained because it is possible to retrieves all
    /// configuration items specialized texts with the translation suffix with "ConfigurationItem.aspx? replacevariables=true"</param>
    /// </summary>
    /// <param name="configurationItem"></param>
    /// <param name="description"></param>
    /// <param name="language"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    string SubstituteDescription(ConfigurationItem configurationItem, string description, string language, string culture);

    /// <summary>
    /// Fills the Description, Number and Short Text with the substitued attributes.
    /// If the text fields are empty, the DescriptionLong with substituted attributes is used instead.
    /// </summary>
    /// <param name="configuration"></param>
    /// <param name="configurationItem"></param>
    /// <param name="fillWithDescription"></param>
    /// <param name="withSubComponents"></param>
    void SubstituteConfigurationItemDescription(Configuration configuration, ConfigurationItem configurationItem, bool fillWithDescription, bool withSubComponents);
    void SubstituteConfigurationItemDescription(Configuration configuration, ConfigurationItem configurationItem, bool isCreateFromScript = false);

    /// <summary>
    /// Loads the ConfiguratorHeader (ConfiguratorItem) for all configuration items
    /// that have an ENNumber
    /// </summary>
    void LoadConfiguratorHeaders(Configuration configuration);

    /// <summary>
    /// Creates a configuration from a (construction kit) tree structure
    /// each item get a negative id from index 1 to itemsToBeInserted.Count
    /// </summary>
    /// <param name="itemsToBeInserted"></param>
    /// <returns></returns>
    Configuration CreateDummyConfiguration(List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted);

    /// <summary>
    /// Inserts a configuration item from the construction kit into the project tree structure
    /// using the information from the parameter structure
    /// Input and Output format as DTO-Model
    /// </summary>
    /// <param name="proposal"></param>
    /// <param name="insertConfigurationItemParameters"></param>
    /// <param name="errorMessage"></param>
    /// <returns>Errorcodes in Parameterobject</returns>
    TreeStructureItem<ConfigurationItem> InsertConfigurationItem(Proposal proposal, InsertConfigurationItemParameters insertConfigurationItemParameters, out string errorMessage);

    /// <summary>
    /// Creates a LEEGOO ONE Configuration item from an element number,
    /// using the information from the parameter structure
    /// a configuration item will be created, inserted into the configurationTree of the proposal
    /// inside the given path
    /// </summary>
    /// <param name="proposal"></param>
    /// <param name="createConfigurationItemParameters"></param>
    /// <param name="errorMessage"></param>
    /// <returns></returns>
    TreeStructureItem<ConfigurationItem> CreateConfigurationItemFromElement(Proposal proposal, CreateConfigurationItemParameters createConfigurationItemParameters, out string errorMessage);

	    /// <summary>
    /// Moves a configuration item in the Proposals' ConfigurationTree to a new position
    /// described by the neighbouring node ID (referenceItemId) and its InsertMode
    /// by deleting the itemGuid an all its subitems and reinserting them
    /// into the target position.
    /// </summary>
    /// <param name="proposal"></param>
    /// <param name="itemToBeMoved">Item to be moved</param>
    /// <param name="referenceItemId">Reference item id which defines the target position</param>
    /// <param name="insertMode">Defines how the moved item should be inserted relatively to the reference item</param>
    /// <param name="origin">The origin of the configuration item, can be null if origin is not supplied</param>
    /// <param name="errorMessage"></param>
    /// <returns>The moved item or null on error</returns>
    [System.Obsolete("Use MoveConfigurationItems() instead")]
    TreeStructureItem<ConfigurationItem> MoveConfigurationItem(Proposal proposal, TreeStructureItem<ConfigurationItem> itemToBeMoved, System.Guid referenceItemId, TreeStructureItemInsertMode insertMode, [CanBeNull] ConfigurationItemOrigin origin, out string errorMessage);

    /// <summary>
    /// Moves a configuration item in the Proposals' configurationTree to a new position described by the neighbouring node ID (referenceItemId) and its InsertMode
    /// by deleting the itemGuid an all its subitems and reinserting them into the target position.
    /// </summary>
    Result<MoveConfigurationItemsReturnParameters> MoveConfigurationItems(MoveConfigurationItemsParameters args);

    /// <summary>
    /// Creates a LEEGOO ONE Configuration item from a construction kit item,
    ///	re-using the given guid as configuration item ID. Then, inserts the configuration
    /// item into the configurationTree of the proposal relatively to the given reference id
    /// </summary>
    /// <param name="proposal"></param>
    /// <param name="constructionKitItem">The construction kit item to import</param>
    /// <param name="referenceItemId">Defines the position for the new item</param>
    /// <param name="insertMode">Defines how the moved item should be inserted relatively to the reference item</param>
    /// <param name="doNotStartElementScript">if true the ElementScript will not be executed</param>
    /// <returns>A configuration item or null on error</returns>
    TreeStructureItem<ConfigurationItem> CreateConfigurationItemFromConstructionKitItem(Proposal proposal, ConstructionKitItem constructionKitItem, System.Guid? referenceItemId, TreeStructureItemInsertMode insertMode, bool doNotStartElementScript = false);

	    /// <summary>
    /// Creates a dummy LEEGOO ONE Configuration item from an element number,
    /// and links it at root level to the proposal configuration structure.
    /// Elementscript is not run, so later you can run element scripts for all parent elements
    /// </summary>
    /// <param name="proposal"></param>
    /// <param name="elementId">EN-Number of the element to be imported</param>
    /// <param name="doNotStartElementScript">if true the ElementScript will not be executed</param>
    /// <returns>The imported Configuration Item</returns>
    TreeStructureItem<ConfigurationItem> CreateDummyConfigurationItemFromElement(Proposal proposal, string elementId, bool doNotStartElementScript = false);

	    /// <summary>
    /// Removes a ConfigurationItem and all its SubConfigurationItem from the configuration tree.
    /// If the item has a Program Event Script, it will call it
    /// </summary>
    /// <param name="proposal">Proposal in which the configuration item is to be deleted</param>
    /// <param name="componentId">ComponentId of the item to be deleted</param>
    /// <returns>A CoreErrorInfo object explaining the problems that occurred, or null for success</returns>
    CoreErrorInfo DeleteConfigurationItem(Proposal proposal, System.Guid componentId);

    /// <summary>
    /// Removes a ConfigurationItem and all its SubConfigurationItem from the configuration tree.
    /// If the item has a Program Event Script, it will call it.
    /// </summary>
    /// <param name="proposal">Proposal in which the configuration item is to be deleted</param>
    /// <param name="componentIds">List with the componentIds of the items to be deleted</param>
    /// <param name="isManuallyDelete">Indicates if the parameter is manually deleted</param>
    /// <returns>A CoreErrorInfo object explaining the problems that occurred, or null for success</returns>
    CoreErrorInfo DeleteConfigurationItems(Proposal proposal, List<System.Guid> componentIds, bool isManuallyDelete = false);

    /// <summary>
    /// Removes a ConfigurationItem and all its SubConfigurationItem from the configuration tree.
    /// If the item has a Program Event Script, it will call it
    /// </summary>
    /// <param name="proposal">Proposal in which the configuration item is to be deleted</param>
    /// <param name="componentIds">List with the componentIds of the items to be deleted</param>
    /// <param name="validatePrerequisites">Boolean to validate the prerequisities of the component</param>
    /// <param name="executeProgramEventScript">Boolean that must be true to execute the program event script of the component</param>
    /// <param name="deleteFromComplementTable">Boolean that must be true to delete the component from the complement table</param>
    /// <param name="isManuallyDelete">Indicates if the parameter is manually deleted</param>
    /// <returns>A CoreErrorInfo object explaining the problems that occurred, or null for success</returns>
    CoreErrorInfo DeleteConfigurationItem(Proposal proposal, IList<System.Guid> componentIds, bool validatePrerequisites, bool executeProgramEventScript, bool deleteFromComplementTable, bool isManuallyDelete = false);

    /// <summary>
    /// Replaces a configuration item.
    /// </summary>
    /// <param name="proposal"></param>
    /// <param name="replaceConfigurationItemParameters"></param>
    /// <param name="coreErrorInfo">Returns error informations if the result is null. Else null is returned.</param>
    /// <returns>Successfull if returns the newly inserted item or unsuccessfull if returns null.</returns>
    TreeStructureItem<ConfigurationItem> ReplaceConfigurationItem(Proposal proposal, ReplaceConfigurationItemParameters replaceConfigurationItemParameters, out CoreErrorInfo coreErrorInfo);

	    /// <summary>
    /// Searches the configuration for the first level three item representing the same element as configurationItem
    /// and returns the tree item 
    /// </summary>
    /// <param name="configuration">The configuration to be searched for</param>
    /// <param name="configurationItem">The item for which an equal item is to be searched</param>
    /// <returns>The found tree item</returns>
    List<TreeStructureItem<ConfigurationItem>> GetEqualConfigurationItems(Configuration configuration, TreeStructureItem<ConfigurationItem> configurationItem);

    /// <summary>
    /// Saves the pricing
    /// </summary>
    /// <param name="configuration"></param>
    /// <returns></returns>
    CoreErrorInfo Save(Configuration configuration);

    #region dictionary methods

    /// <summary>
    /// Loads the specialized description for the given component from the current proposal.
    /// </summary>
    /// <param name="componentId"></param>
    /// <returns></returns>
    ComponentDictionary LoadDictionary(System.Guid componentId);

    /// <summary>
    /// Load all proposal specific specialized component dictionary entries
    /// in the given languages
    /// </summary>
    /// <param name="internalProposalID"></param>
    /// <param name="firstLanguage"></param>
    /// <param name="secondLanguage"></param>
    ComponentDictionary LoadAllDictionaryToProposal(System.Guid internalProposalID, string firstLanguage, string secondLanguage);

    /// <summary>
    /// Loads all entries for the specialized element dictionary from the ct_Files
    /// for all components currently used
    /// </summary>
    /// <param name="currentProposal"></param>
    void LoadElementDictionaryToProposal(Proposal currentProposal);

    /// <summary>
    /// Copies all entries from static, construction kit list specialized dictionary ,specific one,
    /// specific two, construction kit element specialized component dictionary table
    /// for all components currently used
    /// </summary>
    /// <param name="currentProposal"></param>
    /// <param name="firstLanguage"></param>
    /// <param name="secondLanguage"></param>
    void AddAllDictionaryEntriesToProposal(Proposal currentProposal, string firstLanguage, string secondLanguage);

    /// <summary>
    /// Clears specialized description from the specialized dictionary table for the given component and the given language
    /// </summary>
    /// <param name="proposal"></param>
    /// <param name="componentId"></param>
    /// <param name="language"></param>
    /// <returns></returns>
    bool ClearSpecializedDescription(Proposal proposal, System.Guid componentId, string language);

    /// <summary>
    /// Removes the specialized description of the given component for the given language
    /// from the complement table (ctComlExtended)
    /// </summary>
    /// <param name="configuration"></param>
    /// <param name="componentId"></param>
    /// <param name="language"></param>
    /// <returns></returns>
    bool ClearSpecializedDescription(Configuration configuration, System.Guid componentId, string language);

    /// <summary>
    /// Saves the given specialized component description to the proposal specific
    /// component text table (ctComponentText)
    /// </summary>
    /// <param name="proposal"></param>
    /// <param name="componentId"></param>
    /// <param name="language"></param>
    /// <param name="description"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    ComponentDictionaryEntry SaveSpecializedDescription(Proposal proposal, System.Guid componentId, string language, string description, out CoreErrorInfo error);

    /// <summary>
    /// Saves the specialized component description from the dictionary used for the given configtion
    /// to the complement table (ctComlExtended) for the currently used language
    /// </summary>
    /// <param name="configuration"></param>
    /// <param name="componentId"></param>
    /// <param name="language"></param>
    /// <param name="description"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    ComponentDictionaryEntry SaveSpecializedDescription(Configuration configuration, System.Guid componentId, string language, string description, out CoreErrorInfo error);

    #endregion

    /// <summary>
    /// Sets all basic component attributes from the selected construction kit e.g currency, exchange rate, ...
    /// Creates all first level items of the construction kit.
    /// Configuration needs to be saved after calling this method.
    /// </summary>
    /// <param name="proposal">target proposal where the configuration should be initialized</param>
    /// <param name="constructionKitHeader">Header of the selected construction kit</param>
    /// <returns></returns>
    CoreErrorInfo InitializeConfigurationFromConstructionKit(Proposal proposal, ConstructionKitHeader constructionKitHeader);

    /// <summary>
    /// Executes element script for the configuration item and all subitems
    /// </summary>
    /// <param name="configurationTreeItem" />
    /// <param name="proposal"></param>
    /// <param name="constructionKitHeader"></param>
    void RunElementScriptsForBranch(TreeStructureItem<ConfigurationItem> configurationTreeItem, Proposal proposal, ConstructionKitHeader constructionKitHeader);

    /// <summary>
    /// Executes element script for the configuration item and all subitems.
    /// </summary>
    /// <param name="configurationTreeItem"></param>
    /// <param name="proposal"></param>
    /// <param name="withSubComponents"></param>
    void RunElementScript(TreeStructureItem<ConfigurationItem> configurationTreeItem, Proposal proposal, bool withSubComponents);

    /// <summary>
    /// Calls <b>RunElementScript</b> and <b>ProcessPricing</b> for each ConfigurationItem recursively.
    /// </summary>
    /// <param name="configuration"></param>
    /// <param name="inputVkField"></param>
    /// <param name="outputVkField"></param>
    /// <param name="pricingFieldIdentifier"></param>
    /// <returns></returns>
    ProcessPricingResult ProcessPricing(Configuration configuration, string inputVkField, string outputVkField, PricingFieldIdentifier pricingFieldIdentifier);

    /// <summary>
    /// Sets a flag on the configuration that tells whether any item carries a specialized long
    /// text. Call it again after specialized descriptions are saved or cleared, otherwise the flag
    /// no longer matches the items.
    /// </summary>
    void SetHasAnySpecializedLongTextFlag(Configuration configuration);

    /// <summary>
    /// Sets the validity state of subconfigurations within the given configuration. It works on the
    /// configuration passed in, so callers should run it after structural changes such as insert,
    /// move or delete.
    /// </summary>
    void SetSubconfigurationValidity(Configuration configuration);

    /// <summary>
    /// Returns the value of the global attribute in the current proposal
    /// </summary>
    /// <param name="configurationItem"></param>
    /// <param name="attributeName"></param>
    /// <returns></returns>
    string GetGlobalAttributeValueByName(ConfigurationItem configurationItem, string attributeName);

    /// <summary>
    /// Refreshes the complete configuration with latest master data.
    /// </summary>
    /// <param name="configuration">Configuration to be refreshed with masterdata</param>
    /// <param name="additionalPropertyNames">Names of additional global attributes, semicolon seperated, case insensitive</param>
    void RefreshConfigurationWithMasterData(Configuration configuration, string additionalPropertyNames);

    /// <summary>
    /// Returns a collection of property names that can be refreshed with master data.
    /// </summary>
    /// <returns></returns>
    IEnumerable<string> GetAvailableAdditionalPropertiesForRefreshWithMasterData();

    /// <summary>
    /// Returns whether the field represents a boolean (logical) value
    /// </summary>
    /// <param name="fieldName">Name of a complement field (e.g. RequestsStaffWork)</param>
    /// <returns></returns>
    bool RepresentsBooleanValue(string fieldName);

    /// <summary>
    /// Returns whether the field represents a double numeric value with or without decimal places
    /// </summary>
    /// <param name="fieldName">Name of a complement field (e.g. Cost)</param>
    /// <returns></returns>
    bool RepresentsDoubleValue(string fieldName);

    /// <summary>
    /// Copy attributes from one configuration item, the source configuration item, to another configuration item, the destination configuration item
    /// </summary>
    /// <param name="sourceConfigurationItem">Can be a construction kit item, a master data item, or another configuration item</param>
    /// <param name="destinationConfigurationItem"></param>
    /// <returns></returns>
    CoreErrorInfo CopyGlobalAttributes(ConfigurationItem sourceConfigurationItem, ConfigurationItem destinationConfigurationItem);

    /// <summary>
    /// Set IsComponent state in configuration depending on whether or not there are subordional
    /// components in the subordinated tree structure items.
    /// </summary>
    /// <param name="configuration"></param>
    void SetComponentsAsSourceConfiguration(Configuration configuration);

    /// <summary>
    /// Returns the construction kit headers whose price lists contain the element with the given
    /// internal id. When referenceDate is null, no date is passed to the lookup. An element that
    /// appears in no price list is expected to give an empty list inside the Result rather than
    /// null.
    /// </summary>
    Result<List<ConstructionKitHeader>> IsPartOfAPriceList(System.Guid internalElementId, System.DateTime? referenceDate = null);

    /// <summary>
    /// Synchronous counterpart of SetEditStateAsync, taking the same parameter and return classes.
    /// </summary>
    Result<SetEditStateReturnParameter> SetEditState(SetEditStateParameter args);
	}
}
