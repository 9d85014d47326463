using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZENSANIA.DataTransfer.DTO.Common;
using ConfiguratorInfo = ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses.ConfiguratorInfo;
using ConfiguratorQueryResultInfo = ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses.ConfiguratorQueryResultInfo;
using ConfiguratorVersionItemInfo = ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses.ConfiguratorVersionItemInfo;
using ConfiguratorVersionOpeningInfo = ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses.ConfiguratorVersionOpeningInfo;
using GuiDefinitionInfo = ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.GuiDefinitionInfo;
using LogicConfiguratorItem = ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses.LogicConfiguratorItem;
using LogicTraceInfo = ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses.LogicTraceInfo;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
	/// <summary>
	/// Stateful contract for loading a configurator version for a configuration item, running its
	/// attribute and structure item logic, and reporting status and traces to the client. Members
	/// without an explicit item or proposal act on the configurator and proposal that are currently
	/// loaded. A load call must therefore come before attribute access or a logic run, as
	/// RunStructureItemLogic already states.
	/// </summary>
	public interface IConfiguratorLogicService
	{
    /// <summary>
    /// Get the ComponentID of the current TreeStructureItem which belongs to the first
    /// subconfigurator in the current proposal. Subconfigurators which follow stopOnActualTreeLevel are ignored.
    /// 
    /// Returns null, if subconfigurators can not be found in the current proposal.
    /// </summary>
    System.Nullable<System.Guid> StartConfigurationItemID { get; }

    /// <summary>
    /// The configurator item that is currently loaded, together with its logic and attributes. It
    /// is replaced by the LoadConfiguratorVersion and LoadConfiguratorByName calls.
    /// </summary>
    LogicConfiguratorItem LogicConfiguratorItem { get; }

    /// <summary>
    /// Number of attributes of the current configurator that are counted as invalid. It is read
    /// from the state left by the last load or logic run.
    /// </summary>
    int InvalidAttributeCount { get; }

    /// <summary>
    /// Name of the configurator that is currently loaded.
    /// </summary>
    string ConfiguratorName { get; }

    /// <summary>
    /// Load the current configurator version for the given ConfigurationItem depending on the current proposal.
    /// </summary>
    /// <param name="configurationItem"></param>
    /// <param name="language"></param>
    /// <param name="loadConfiguratorMode"></param>
    /// <returns></returns>
    LogicConfiguratorItem LoadConfiguratorVersion(ConfigurationItem configurationItem, string language, LoadConfiguratorMode loadConfiguratorMode = LoadConfiguratorMode.Visualization);

    /// <summary>
    /// Load a specific configurator configuration for the given ConfigurationItem for the current proposal
    /// </summary>
    /// <param name="proposal">Method LoadConfiguratorVersionByElementForGeneratedConfigurations (if loadConfiguratorMode equals LoadGeneratedConfigurations) uses the product parameters and language from the proposal</param>
    /// <param name="configurationItem"></param>
    /// <param name="language">Is only using if loadConfiguratorMode equals LoadConfiguratorByConfigurationItem</param>
    /// <param name="loadConfiguratorMode"></param>
    /// <returns></returns>
    LogicConfiguratorItem LoadConfiguratorVersion(Proposal proposal, ConfigurationItem configurationItem, string language, LoadConfiguratorMode loadConfiguratorMode = LoadConfiguratorMode.Visualization);

    /// <summary>
    /// Load a configurator by given configuratorName by the current proposal
    /// </summary>
    /// <param name="configuratorName">Name of the configurator to load</param>
    /// <param name="language">language for the attribute values</param>
    /// <param name="version"></param>
    /// <returns></returns>
    LogicConfiguratorItem LoadConfiguratorByName(string configuratorName, string language, string version = null);

    /// <summary>
    /// Get all configurator versions that belongs the given configurator
    /// </summary>
    /// <param name="configuratorID"></param>
    /// <returns></returns>
    IEnumerable<ConfiguratorVersionItem> LoadVersionsForConfiguratorItem(Guid configuratorID);

    /// <summary>
    /// Link the logic and attributes for a logic configurator item.
    /// </summary>
    /// <param name="logicConfiguratorItemToLink"></param>
    void LinkLogicsAndAttributes(LogicConfiguratorItem logicConfiguratorItemToLink);

    /// <summary>
    /// Save the attributes for the current configurator
    /// </summary>
    /// <returns></returns>
    CoreErrorInfo SaveAttributesForCurrentConfigurator();

    /// <summary>
    /// Executes the logic for the attribute with the given name
    /// </summary>
    /// <param name="attributeName"></param>
    /// <param name="resetValues"></param>
    /// <param name="ignoreFixedAttributes"></param>
    void RunAttributeLogic(string attributeName, bool resetValues, bool ignoreFixedAttributes);

    /// <summary>
    /// Returns infos about the active configurator
    /// </summary>
    /// <returns></returns>
    IList<ConfiguratorAttributeInfo> GetActiveConfiguratorAttributes();

    /// <summary>
    /// Initialize the active configurator with the given attribute values
    /// </summary>
    /// <param name="attributeInfos"></param>
    void InitializeFromConfiguratorAttributes(IEnumerable<ConfiguratorAttributeInfo> attributeInfos);

    /// <summary>
    /// Set the value for an attribute of the current configurator
    /// </summary>
    /// <param name="configuratorAttributeID"></param>
    /// <param name="attributeValue"></param>
    /// <param name="isManuallyInput"></param>
    void SetAttributeValue(Guid configuratorAttributeID, string attributeValue, bool isManuallyInput = true);

    /// <summary>
    /// Set the value source for an attribute of the current configurator
    /// </summary>
    /// <param name="configuratorAttributeID"></param>
    /// <param name="attributeValueSource"></param>
    void SetAttributeValueSource(Guid configuratorAttributeID, int attributeValueSource);

    /// <summary>
    /// Applies the properties in the given attribute info to the matching attribute of the current
    /// configurator. Unlike SetAttributeValue, it takes the whole info object instead of a single
    /// value.
    /// </summary>
    void SetAttributeProperties(ConfiguratorAttributeInfo configuratorAttributeInfo);

    /// <summary>
    /// Get a structure for the log of a logic run for the current configurator
    /// </summary>
    /// <param name="isTraceForAttributeLogic"></param>
    /// <returns></returns>
    TreeStructure<LogicTraceInfo> GetLogicTrace(bool isTraceForAttributeLogic);

    /// <summary>
    /// Opens a batch of attribute changes. Every call must be paired with EndUpdateAttributeLogic,
    /// and several attribute values can be set in between before the attribute logic is evaluated.
    /// </summary>
    void BeginUpdateAttributeLogic();

    /// <summary>
    /// Closes the batch opened by BeginUpdateAttributeLogic. Leaving out this call leaves the
    /// service still in update mode.
    /// </summary>
    void EndUpdateAttributeLogic();

    /// <summary>
    /// Runs the logic for the structure item.
    /// Use Load before !!
    /// </summary>
    /// <returns></returns>
    Configuration RunStructureItemLogic();

    /// <summary>
    /// Evaluates the logic on the structure item with the given ID.
    /// Depending on current proposal
    /// </summary>
    /// <param name="configurationTreeItemForConfigurator"></param>
    /// <param name="errorMessage"></param>
    /// <param name="skipShowConfiguratorStatusOnClient"></param>
    /// <param name="mustCreateStatusReport"></param>
    /// <returns></returns>
    Configuration RunStructureItemLogic(TreeStructureItem<ConfigurationItem> configurationTreeItemForConfigurator, out string errorMessage, bool skipShowConfiguratorStatusOnClient = false, bool mustCreateStatusReport = true);

    /// <summary>
    /// Saves the given configuration to the current proposal
    /// </summary>
    /// <param name="configuration"></param>
    /// <returns></returns>
    CoreErrorInfo SaveProposalConfiguration(Configuration configuration);

    /// <summary>
    /// Returns infos about all operations that are listed for the status report of the last logic run
    /// </summary>
    /// <returns></returns>
    IEnumerable<StatusReportItemInfo> GetStatusReportItemInfos();

    /// <summary>
    /// Runs the logic for the given master structure item (for instance assembly, aggregate,...)
    /// and returns the calculated price for the master structure item.
    /// Depending on current proposal
    /// </summary>
    /// <param name="masterStructureItemID"></param>
    /// <returns></returns>
    int? EvaluateSingleStructureItem(Guid masterStructureItemID);

    /// <summary>
    /// Returns a stopwatch instance to measure a time range and shows a configurator status message on the client
    /// </summary>
    /// <param name="message"></param>
    /// <param name="configurationTreeItem"></param>
    /// <returns></returns>
    Stopwatch StartTimeForStatusMessage(string message = null, TreeStructureItem<ConfigurationItem> configurationTreeItem = null);

    /// <summary>
    /// Stores the overall time and single times for statistic operations that showed on the client
    /// </summary>
    /// <param name="stopwatch"></param>
    /// <param name="message"></param>
    /// <param name="configurationTreeItem"></param>
    void StopTimeForStatusMessage(Stopwatch stopwatch, string message, TreeStructureItem<ConfigurationItem> configurationTreeItem);

    /// <summary>
    /// Stores a message in the configurator status list
    /// To show it on the client you have call SignalFinishedEvent()
    /// </summary>
    void ShowConfiguratorStatusOnClient(Stopwatch stopwatch, string message, TreeStructureItem<ConfigurationItem> configurationTreeItem, string additionalInformation = null, bool? isConfiguring = null);

    #region STATIC SCAFFOLDING METHODS

    /// <summary>
    /// Loads the current configurator version for the given ConfigurationItem for the current proposal.
    /// </summary>
    /// <param name="configurationItemID"></param>
    /// <param name="language"></param>
    /// <param name="currentConfiguration"></param>
    /// <param name="loadConfiguratorMode"></param>
    /// <param name="skipShowConfiguratorStatusOnClient"></param>
    /// <returns></returns>
    [System.Obsolete("Use Method with parameter class and returning type ConfiguratorInfo instead.")]
    ConfiguratorVersionItem LoadConfiguratorVersionForConfigurationItem(Guid configurationItemID, string language, Configuration currentConfiguration, LoadConfiguratorMode loadConfiguratorMode = LoadConfiguratorMode.Visualization,
      bool skipShowConfiguratorStatusOnClient = false);

    /// <summary>
    /// Loads the current configurator version for the configuration item.
    /// </summary>
    /// <param name="loadConfiguratorVersionSettings"></param>
    /// <param name="currentConfiguration"></param>
    ConfiguratorInfo LoadConfiguratorVersionForConfigurationItem(LoadConfiguratorVersionSettings loadConfiguratorVersionSettings, Configuration currentConfiguration);

    /// <summary>
    /// Evaluates the configurator attribute logic for the current configurator.
    /// Errormessages are returned in "errorMessage"
    /// </summary>
    /// <param name="configuratorLogicSettings"></param>
    /// <param name="errorMessage"></param>
    /// <returns></returns>
    bool RunConfiguratorAttributeLogic(ConfiguratorLogicSettings configuratorLogicSettings, out string errorMessage);

    /// <summary>
    /// Runs the logic for the given structure item for the current proposal.
    /// Errormessages are returned in "errorMessage"
    /// </summary>
    /// <param name="proposal"></param>
    /// <param name="errorMessage"></param>
    /// <param name="skipShowConfiguratorStatusOnClient"></param>
    /// <returns></returns>
    Configuration RunConfiguratorStructureItemLogic(Proposal proposal, out string errorMessage, bool skipShowConfiguratorStatusOnClient = false);

    /// <summary>
    /// Refresh the current configuration data with the ID from the given logicConfiguratorItem
    /// </summary>
    /// <param name="logicConfiguratorItem"></param>
    void RefreshData(LogicConfiguratorItem logicConfiguratorItem);

    /// <summary>
    /// Load attribute by given attribute name for current configurator
    /// </summary>
    /// <param name="attributeName"></param>
    /// <returns></returns>
    ConfiguratorAttributeInfo GetAttributeByName(string attributeName);

    /// <summary>
    /// Get the value of attribute for current configurator.
    /// </summary>
    /// <param name="attributeName"></param>
    /// <returns></returns>
    string GetAttributeValueByName(string attributeName);

    /// <summary>
    /// Set the value of given attribute for current configurator
    /// </summary>
    /// <param name="attributeName"></param>
    /// <param name="attributeValue"></param>
    /// <param name="resetValueSource"></param>
    /// <returns></returns>
    bool SetAttributeValueByName(string attributeName, object attributeValue, bool resetValueSource = false);

    /// <summary>
    /// Returns version infos for every version of the configurator with the given id, as info
    /// objects rather than the ConfiguratorVersionItem entities returned by
    /// LoadVersionsForConfiguratorItem.
    /// </summary>
    IEnumerable<ConfiguratorVersionItemInfo> LoadConfiguratorVersionItemInfos(Guid configuratorID);
    /// <summary>
    /// Returns the information needed to open the given configurator version. A failure is reported
    /// through the Result instead of an exception.
    /// </summary>
    Result<ConfiguratorVersionOpeningInfo> LoadConfiguratorVersionOpeningInfo(Guid configuratorVersionID);
    /// <summary>
    /// Returns the info for the requested version. The out parameters return, separately, the
    /// released version and the test mode version that are available for the same configurator, so
    /// a caller can offer an alternative when the requested version cannot be used.
    /// </summary>
    ConfiguratorVersionItemInfo LoadConfiguratorVersionItemInfo(Guid configuratorVersionID, out ConfiguratorVersionItemInfo availableReleasedConfiguratorVersionItemInfo, out ConfiguratorVersionItemInfo availableTestModeConfiguratorVersionItemInfo);

    /// <summary>
    /// Tells whether any item of the current proposal uses a configurator version that is counted
    /// as obsolete.
    /// </summary>
    bool CheckIfCurrentProposalHasObsoleteConfiguratorVersions();

    /// <summary>
    /// Refresh the current configuration data with the ID from the formCurrentConfiguration_GlobalAttributes
    /// </summary>
    /// <param name="sourceStartConfigurationItemID"></param>
    void RefreshFromGlobalAttributes(Guid? sourceStartConfigurationItemID);

    /// <summary>
    /// Executes a lookup query in debug mode
    /// </summary>
    /// <param name="debugQuerySettings"></param>
    /// <param name="configuratorMaintenanceService"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    CoreErrorInfo ExecuteLookupInDebugMode(DebugQuerySettings debugQuerySettings, IConfiguratorMaintenanceService configuratorMaintenanceService, out ConfiguratorQueryResultInfo result);

    /// <summary>
    /// Executes a formula in debug mode
    /// </summary>
    /// <param name="configuratorFormula"></param>
    /// <param name="configuratorMaintenanceService"></param>
    /// <param name="result"></param>
    /// <param name="substitutedFormulaText"></param>
    /// <returns></returns>
    CoreErrorInfo ExecuteFormulaInDebugMode(ConfiguratorFormula configuratorFormula, IConfiguratorMaintenanceService configuratorMaintenanceService, out double result, out string substitutedFormulaText);

    /// <summary>
    /// Assign given logic trace to the configurator
    /// </summary>
    /// <param name="treeLogicTrace"></param>
    /// <param name="isTraceForAttributeLogic"></param>
    void AssignLogicTrace(TreeStructure<LogicTraceInfo> treeLogicTrace, bool isTraceForAttributeLogic);

    /// <summary>
    /// Fire the "OnConfiguratorLoaded" event if exists
    /// </summary>
    /// <param name="configurationItem"></param>
    /// <param name="runningInBatchMode"></param>
    void FireOnConfiguratorLoadedEvent(ConfigurationItem configurationItem, bool runningInBatchMode);

    /// <summary>
    /// Fire the "OnConfiguratorLoading" event if exists
    /// </summary>
    /// <param name="configurationItem"></param>
    /// <param name="runningInBatchMode"></param>
    /// <returns></returns>
    bool FireOnConfiguratorLoadingEvent(ConfigurationItem configurationItem, bool runningInBatchMode);

    /// <summary>
    /// Fire the "OnSubconfigurationFinished" event if exists
    /// </summary>
    /// <param name="configurationItem"></param>
    void FireOnSubconfigurationFinishedEvent(ConfigurationItem configurationItem);

    /// <summary>
    /// Fire the "OnConfiguring" event if exists
    /// </summary>
    /// <param name="proposal"></param>
    /// <param name="configurationItem"></param>
    /// <returns></returns>
    bool FireOnConfiguringEvent(Proposal proposal, ConfigurationItem configurationItem);

    /// <summary>
    /// Clear the current configurator status report
    /// </summary>
    void ClearStatusReport();

    /// <summary>
    /// Assigns a newer configurator version to the given item and returns whether it did so. Unlike
    /// AssignConfiguratorVersionToComponent, the caller does not choose the version.
    /// </summary>
    bool AssignNewConfiguratorVersion(ConfigurationItem configurationItem);

    /// <summary>
    /// Changes the version of the configurator of the given configuration item to a given one.
    /// There won't be a check performed if the new configurator version matches to the element. So be careful!
    /// </summary>
    /// <param name="configurationItem">The component of which a configurator version shall be changed.</param>
    /// <param name="configuratorVersionId">The id of the new configurator version. Must match to the element! Null to unassign configurator.</param>
    /// <returns>Success or failure.</returns>
    Result AssignConfiguratorVersionToComponent(ConfigurationItem configurationItem, Guid? configuratorVersionId);

    /// <summary>
    /// Loads the specialized help text, that was maintained for the current configurator attribute
    /// </summary>
    /// <param name="configuratorAttributeID"></param>
    /// <returns></returns>
    byte[] LoadHelpTextForConfiguratorAttribute(Guid configuratorAttributeID);

    /// <summary>
    /// Loads the specialized help text, that was maintained for the current configurator attribute value
    /// </summary>
    /// <param name="configuratorAttributeValueID"></param>
    /// <returns></returns>
    byte[] LoadHelpTextForConfiguratorAttributeValue(Guid configuratorAttributeValueID);

    /// <summary>
    /// Checks only the syntax of a field reference string, not whether the referenced field exists.
    /// </summary>
    bool IsValidFieldSyntax(string field);

    /// <summary>
    /// Get the infos about visibility and/or enable state of gui elements of the configurator thats depends on attribute values.
    /// </summary>
    /// <returns></returns>
    IEnumerable<GuiDefinitionInfo> GetActiveGuiDefinitionInfos();

	    #endregion
	}
}
