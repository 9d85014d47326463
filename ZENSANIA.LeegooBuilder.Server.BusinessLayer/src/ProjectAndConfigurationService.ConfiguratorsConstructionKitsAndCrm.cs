/*
 * Forwards configurator, construction-kit and CRM gateway requests of the project and
 * configuration service to the specialised services it holds. Configurator calls carry a
 * ConfiguratorLogicServiceMode, which GetCurrentConfiguratorLogicService turns into one of three
 * logic services: the proposal-mode service, the maintenance service's test-mode service, or the
 * plugin service. Loading a configurator version passes the current proposal's configuration in
 * every mode, while structure-item logic receives the proposal only outside test mode. Outside
 * test mode, loading a version first clears the sub-configuration generator's configurator
 * version. Sub-configuration runs go to SubConfigurationsGeneratorService together with the
 * proposal-mode logic service and this service itself, while construction-kit and CRM calls are
 * passed on to their services mostly unchanged.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode;
using SubConfigurationSettings = ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubConfigurationSettings;
using SubConfigurationStatus = ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubConfigurationStatus;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public partial class ProjectAndConfigurationService : ServiceBase, IProjectAndConfigurationService
    {
        #region properties
        /// <summary>
        /// Exposes the plugin-mode logic service held in a field;
        /// GetCurrentConfiguratorLogicService returns this same instance for
        /// ConfiguratorLogicServiceMode.Plugins.
        /// </summary>
        public IConfiguratorLogicServiceForPlugins ConfiguratorLogicServiceForPlugins => _configuratorLogicServiceForPlugins;
        #endregion

        #region configurator methods
        /// <summary>
        /// Reads the active attributes from whichever logic service the mode selects, so test mode,
        /// proposal mode and plugins each report the attribute state of their own service.
        /// </summary>
        public IEnumerable<ConfiguratorAttributeInfo> GetActiveConfiguratorAttributes(ConfiguratorLogicServiceMode logicServiceMode)
        {
            var service = this.GetCurrentConfiguratorLogicService(logicServiceMode);
            return service.GetActiveConfiguratorAttributes();
        }

        /// <summary>
        /// Builds a debug snapshot from the proposal-mode logic service only, whatever mode other
        /// calls use. The configurator ID comes from casting LogicConfiguratorItem to
        /// ConfiguratorInfo; with no item loaded the cast yields null and so does the ID, while the
        /// attribute list and start item are still read.
        /// </summary>
        public DebugAttributesInfo GetDebugAttributesInfo()
        {
            return new DebugAttributesInfo()
            {
                ConfiguratorAttributeInfos = this.ConfiguratorLogicService.GetActiveConfiguratorAttributes(),
                CurrentConfigurationItemID = this.ConfiguratorLogicService.StartConfigurationItemID,
                CurrentConfiguratorID = ((ConfiguratorInfo)this.ConfiguratorLogicService.LogicConfiguratorItem)?.ConfiguratorID
            };
        }

        /// <summary>
        /// Older overload taking single arguments; it follows the same steps as the settings-based
        /// overload below but returns a ConfiguratorVersionItem instead of a ConfiguratorInfo.
        /// </summary>
        [Obsolete("Use Method with parameter class and returning type ConfiguratorInfo instead.")]
        public ConfiguratorVersionItem LoadConfiguratorVersionForConfigurationItem(Guid configurationItemID, string language, ConfiguratorLogicServiceMode logicServiceMode, LoadConfiguratorMode loadConfiguratorMode = LoadConfiguratorMode.NoCheckOfConfiguratorIfVersionItemIsAlreadyLoaded, bool skipShowConfiguratorStatusOnClient = false)
        {
            // Only outside test mode is the sub-configuration generator's configurator version
            // cleared before loading, so test-mode loads leave the generator as it is; the
            // null-conditional call skips this step when no generator is set.
            if (logicServiceMode != ConfiguratorLogicServiceMode.TestMode)
            {
                this.SubConfigurationsGeneratorService?.ClearConfiguratorVersion();
            }

            var service = this.GetCurrentConfiguratorLogicService(logicServiceMode);
            // The current proposal's configuration is passed in every mode, test mode included, so
            // CurrentProposal must be set before this call.
            return service.LoadConfiguratorVersionForConfigurationItem(configurationItemID, language, this.CurrentProposal.Configuration, loadConfiguratorMode, skipShowConfiguratorStatusOnClient);
        }

        /// <summary>
        /// Settings-based form: the mode inside the settings decides both whether the generator is
        /// cleared and which logic service loads the version against the current proposal's
        /// configuration.
        /// </summary>
        public ConfiguratorInfo LoadConfiguratorVersionForConfigurationItem(LoadConfiguratorVersionSettings loadConfiguratorVersionSettings)
        {
            if (loadConfiguratorVersionSettings.LogicServiceMode != ConfiguratorLogicServiceMode.TestMode)
            {
                this.SubConfigurationsGeneratorService?.ClearConfiguratorVersion();
            }

            var service = this.GetCurrentConfiguratorLogicService(loadConfiguratorVersionSettings.LogicServiceMode);
            return service.LoadConfiguratorVersionForConfigurationItem(loadConfiguratorVersionSettings, this.CurrentProposal.Configuration);
        }


        /// <summary>
        /// Takes no mode, so versions are always listed by the proposal-mode logic service.
        /// </summary>
        public IEnumerable<ConfiguratorVersionItem> LoadVersionsForConfiguratorItem(Guid configuratorID)
        {
            return this.ConfiguratorLogicService.LoadVersionsForConfiguratorItem(configuratorID);
        }

        /// <summary>
        /// Saves the attributes of the service chosen by logicServiceMode and, on success, can make
        /// a second service reload them. A non-null CoreErrorInfo means failure and null means
        /// success. Example: source TestMode with target DefaultProposalMode stores the test-mode
        /// attributes, then refreshes the proposal-mode service from the global attributes.
        /// </summary>
        public CoreErrorInfo SaveGlobalAttributesForCurrentConfigurator(ConfiguratorLogicServiceMode logicServiceMode, ConfiguratorLogicServiceMode? targetLogicServiceModeForRefreshingAttributes)
        {
            var service = this.GetCurrentConfiguratorLogicService(logicServiceMode);
            var result = service.SaveAttributesForCurrentConfigurator();
            // An error returns here, so no target service is refreshed from attributes that were
            // not saved.
            if (result != null)
            {
                return result;
            }

            if (targetLogicServiceModeForRefreshingAttributes != null)
            {
                // The refresh is keyed by the source service's StartConfigurationItemID, not the
                // target's; the null-conditional call skips the refresh when the target mode maps
                // to no service.
                var targetService = this.GetCurrentConfiguratorLogicService((ConfiguratorLogicServiceMode)targetLogicServiceModeForRefreshingAttributes);
                targetService?.RefreshFromGlobalAttributes(service.StartConfigurationItemID);
            }

            return null;
        }

        /// <summary>
        /// Returns the selected service's success flag and hands its error text back through
        /// errorMessage.
        /// </summary>
        public bool RunConfiguratorAttributeLogic(ConfiguratorLogicSettings configuratorLogicSettings, out string errorMessage)
        {
            // Only in test mode, and only when the settings ask for it, the maintenance service
            // reloads its logic-service data before the attribute logic runs.
            if (configuratorLogicSettings.LogicServiceMode == ConfiguratorLogicServiceMode.TestMode && configuratorLogicSettings.MustReloadGlobalAttributes)
            {
                ConfiguratorMaintenanceService.RefreshDataOfLogicService();
                // The flag is reset on the caller's own settings object, so running again with the
                // same settings does not trigger a second reload.
                configuratorLogicSettings.MustReloadGlobalAttributes = false;
            }

            return this.GetCurrentConfiguratorLogicService(configuratorLogicSettings.LogicServiceMode).RunConfiguratorAttributeLogic(configuratorLogicSettings, out errorMessage);
        }

        /// <summary>
        /// isManuallyInput is passed unchanged to SetAttributeValue of the service chosen by mode.
        /// </summary>
        public void SetConfiguratorAttributeValue(Guid configuratorAttributeID, string attributeValue, ConfiguratorLogicServiceMode logicServiceMode, bool isManuallyInput)
        {
            this.GetCurrentConfiguratorLogicService(logicServiceMode).SetAttributeValue(configuratorAttributeID, attributeValue, isManuallyInput);
        }

        /// <summary>
        /// Unlike its neighbours this method takes a bool instead of a mode: true selects
        /// DefaultProposalMode and false selects TestMode, so the plugin service cannot be reached
        /// from here.
        /// </summary>
        public void SetConfiguratorAttributeValueSource(Guid configuratorAttributeID, int attributeValueSource, bool isProposalMode)
        {
            var service = this.GetCurrentConfiguratorLogicService(isProposalMode ? ConfiguratorLogicServiceMode.DefaultProposalMode: ConfiguratorLogicServiceMode.TestMode);
            service.SetAttributeValueSource(configuratorAttributeID, attributeValueSource);
        }

        public void SetConfiguratorAttributeProperties(ConfiguratorAttributeInfo configuratorAttributeInfo, ConfiguratorLogicServiceMode logicServiceMode)
        {
            this.GetCurrentConfiguratorLogicService(logicServiceMode).SetAttributeProperties(configuratorAttributeInfo);
        }

        /// <summary>
        /// BeginUpdateAttributeLogic and EndUpdateAttributeLogic each resolve their service from
        /// the mode they get, so a caller must pass the same mode to both for the calls to reach
        /// the same service.
        /// </summary>
        public void BeginUpdateAttributeLogic(ConfiguratorLogicServiceMode logicServiceMode)
        {
            this.GetCurrentConfiguratorLogicService(logicServiceMode).BeginUpdateAttributeLogic();
        }

        public void EndUpdateAttributeLogic(ConfiguratorLogicServiceMode logicServiceMode)
        {
            this.GetCurrentConfiguratorLogicService(logicServiceMode).EndUpdateAttributeLogic();
        }

        /// <summary>
        /// In test mode null is passed in place of the proposal, so the structure logic runs
        /// without CurrentProposal; in the other modes the current proposal is handed over. The
        /// Configuration and errorMessage come straight from the selected service.
        /// </summary>
        public Configuration RunConfiguratorStructureItemLogic(ConfiguratorLogicServiceMode logicServiceMode, out string errorMessage, bool skipShowConfiguratorStatusOnClient = false)
        {
            var service = this.GetCurrentConfiguratorLogicService(logicServiceMode);
            return service.RunConfiguratorStructureItemLogic(logicServiceMode == ConfiguratorLogicServiceMode.TestMode ? null : this.CurrentProposal, out errorMessage, skipShowConfiguratorStatusOnClient);
        }

        /// <summary>
        /// The generator receives the current proposal, the proposal-mode logic service and this
        /// service itself, which gives it a way to call back into this class; the run status comes
        /// back through subConfigurationStatus.
        /// </summary>
        public Configuration RunConfigureSubConfigurations(SubConfigurationSettings subConfigurationSettings, out SubConfigurationStatus subConfigurationStatus)
        {
            return this.SubConfigurationsGeneratorService.RunConfigureSubConfigurations(
                subConfigurationSettings, 
                this.CurrentProposal,
                this.ConfiguratorLogicService,
                this,
                out subConfigurationStatus);
        }

        /// <summary>
        /// With useSubConfiguration set, the status items come from the sub-configuration
        /// generator; otherwise from the proposal-mode logic service.
        /// </summary>
        public IEnumerable<StatusReportItemInfo> GetStatusReportItemInfos(bool useSubConfiguration)
        {
            if (useSubConfiguration)
            {
                return this.SubConfigurationsGeneratorService.GetStatusReportItemInfos();
            }

            return this.ConfiguratorLogicService.GetStatusReportItemInfos();
        }
               
        /// <summary>
        /// Evaluates one master structure item in the service chosen by mode; the nullable int
        /// result is returned as the service gives it.
        /// </summary>
        public int? EvaluateSingleStructureItem(ConfiguratorLogicServiceMode logicServiceMode, Guid masterStructureItemID)
        {
            var service = this.GetCurrentConfiguratorLogicService(logicServiceMode);

            return service.EvaluateSingleStructureItem(masterStructureItemID);
        }

        /// <summary>
        /// isTraceForAttributeLogic is handed on to the selected service to choose which logic
        /// trace it returns.
        /// </summary>
        public TreeStructure<LogicTraceInfo> GetLogicTrace(bool isTraceForAttributeLogic, ConfiguratorLogicServiceMode logicServiceMode)
        {
            var service = this.GetCurrentConfiguratorLogicService(logicServiceMode);
            return service.GetLogicTrace(isTraceForAttributeLogic);
        }

        /// <summary>
        /// Test mode reads the GUI definitions of the maintenance service's active version; every
        /// other mode, Plugins included, reads them from the configurator loaded in the
        /// proposal-mode service. Either branch yields null when nothing is loaded.
        /// </summary>
        public GUIDefinitions GetGUIDefinitionsForActiveVersion(ConfiguratorLogicServiceMode logicServiceMode)
        {
            if (logicServiceMode == ConfiguratorLogicServiceMode.TestMode)
            {
                return ConfiguratorMaintenanceService.ActiveConfiguratorVersionItem?.GuiDefinitions;
            }
            else
            {
                // LogicConfiguratorItem must be a ConfiguratorInfo or null here, since any other
                // object type makes the explicit cast throw.
                return ((ConfiguratorInfo)ConfiguratorLogicService.LogicConfiguratorItem)?.GuiDefinitions;
            }
        }

        /// <summary>
        /// Central mapping from mode to logic service used by most configurator methods in this
        /// class. DefaultProposalMode gives the proposal-mode service, TestMode the maintenance
        /// service's test-mode service and Plugins the plugin field; any other value falls through
        /// to null.
        /// </summary>
        private IConfiguratorLogicService GetCurrentConfiguratorLogicService(ConfiguratorLogicServiceMode logicServiceMode)
        {
            switch (logicServiceMode)
            {
                case ConfiguratorLogicServiceMode.DefaultProposalMode:
                    return this.ConfiguratorLogicService;

                case ConfiguratorLogicServiceMode.TestMode:
                    return this.ConfiguratorMaintenanceService.ConfiguratorLogicServiceTestMode;

                case ConfiguratorLogicServiceMode.Plugins:
                    return _configuratorLogicServiceForPlugins;
            }

            return null;
        }

        /// <summary>
        /// Item infos follow the same mode split, except that test mode reads ConfiguratorItem from
        /// the maintenance service directly instead of going through its test-mode logic service.
        /// </summary>
        public ConfiguratorItemInfos GetCurrentConfiguratorItemInfos(ConfiguratorLogicServiceMode logicServiceMode)
        {
            if (logicServiceMode == ConfiguratorLogicServiceMode.TestMode)
            {
                return ConfiguratorHelper.GetConfiguratorItemInfos(this.ConfiguratorMaintenanceService.ConfiguratorItem);
            }

            if (logicServiceMode == ConfiguratorLogicServiceMode.Plugins)
            {
                return ConfiguratorHelper.GetConfiguratorItemInfos(_configuratorLogicServiceForPlugins.LogicConfiguratorItem);
            }


            // DefaultProposalMode and any value not handled above use the proposal-mode service.
            return ConfiguratorHelper.GetConfiguratorItemInfos(this.ConfiguratorLogicService.LogicConfiguratorItem);
        }

        /// <summary>
        /// This method and the two below take no mode and always go to the proposal-mode logic
        /// service.
        /// </summary>
        public IEnumerable<ConfiguratorVersionItemInfo> LoadConfiguratorVersionItemInfos(Guid configuratorID)
        {
            return this.ConfiguratorLogicService.LoadConfiguratorVersionItemInfos(configuratorID);
        }

        public Result<ConfiguratorVersionOpeningInfo> LoadConfiguratorVersionOpeningInfo(Guid configuratorVersionID)
        {
            return this.ConfiguratorLogicService.LoadConfiguratorVersionOpeningInfo(configuratorVersionID);
        }

        /// <summary>
        /// Besides the requested version's info, the service fills the two out values with the
        /// released and the test-mode version infos it finds available.
        /// </summary>
        public ConfiguratorVersionItemInfo LoadConfiguratorVersionItemInfo(Guid configuratorVersionID, out ConfiguratorVersionItemInfo availableReleasedConfiguratorVersionItemInfo, out ConfiguratorVersionItemInfo availableTestModeConfiguratorVersionItemInfo)
        {
            return this.ConfiguratorLogicService.LoadConfiguratorVersionItemInfo(configuratorVersionID, out availableReleasedConfiguratorVersionItemInfo, out availableTestModeConfiguratorVersionItemInfo);
        }

        /// <summary>
        /// Works on the current proposal; loadAndRunAttributeLogic is passed through to the
        /// generator unchanged.
        /// </summary>
        public void AssignConfiguratorVersionsToAllComponents(bool loadAndRunAttributeLogic)
        {
            this.SubConfigurationsGeneratorService.AssignConfiguratorVersionsToAllComponents(this.CurrentProposal, loadAndRunAttributeLogic);
        }

        /// <summary>
        /// The check is made by the service chosen by mode, so test mode and proposal mode can give
        /// different answers.
        /// </summary>
        public bool CheckIfCurrentProposalHasObsoleteConfiguratorVersions(ConfiguratorLogicServiceMode logicServiceMode)
        {
            var service = this.GetCurrentConfiguratorLogicService(logicServiceMode);
            return service.CheckIfCurrentProposalHasObsoleteConfiguratorVersions();


        }

        /// <summary>
        /// Help texts for attributes, and for attribute values below, come back as raw byte arrays
        /// from the proposal-mode service; this layer does not read them.
        /// </summary>
        public byte[] LoadHelpTextForConfiguratorAttribute(Guid configuratorAttributeID)
        {
            return ConfiguratorLogicService.LoadHelpTextForConfiguratorAttribute(configuratorAttributeID);
        }

        public byte[] LoadHelpTextForConfiguratorAttributeValue(Guid configuratorAttributeValueID)
        {
            return ConfiguratorLogicService.LoadHelpTextForConfiguratorAttributeValue(configuratorAttributeValueID);
        }

        /// <summary>
        /// Also bound to the proposal-mode service regardless of any mode in use elsewhere.
        /// </summary>
        public IEnumerable<GuiDefinitionInfo> GetActiveGuiDefinitionInfos()
        {
            return this.ConfiguratorLogicService.GetActiveGuiDefinitionInfos();
        }


        /// <summary>
        /// The version ID is nullable and is passed on as given; the proposal-mode service does the
        /// assignment and returns its Result.
        /// </summary>
        public Result AssignConfiguratorVersionToComponent(ConfigurationItem configurationItem, Guid? configuratorVersionId)
        {
            return this.ConfiguratorLogicService.AssignConfiguratorVersionToComponent(configurationItem, configuratorVersionId);
        }
        #endregion


        #region construction kit methods

        /// <summary>
        /// Exposes the construction kit service field; most methods below use this property, while
        /// the two combination-matrix methods read the field directly, which is the same instance.
        /// </summary>
        public IConstructionKitService ConstructionKitService => this.constructionKitService;

        /// <summary>
        /// With a structure type given, only headers of that type are loaded for the language;
        /// without one, all headers for the language are loaded.
        /// </summary>
        public ConstructionKitHeaders LoadConstructionKitHeaders(string language, MasterStructureType? masterStructureType = null)
        {
            if (masterStructureType != null)
            {
                return this.ConstructionKitService.LoadKitHeadersByType(language, masterStructureType.Value);
            }

            return this.ConstructionKitService.LoadKitHeaders(language);
        }

        public ConstructionKitHeaders GetConstructionKitHeadersWithFilter(FilterQuery filter, bool mustCheckCustomRights)
        {
            return this.ConstructionKitService.GetKitHeadersWithFilter(filter, mustCheckCustomRights);
        }

        /// <summary>
        /// The call's effect lies in the service's work on kitHeader itself; nothing else is
        /// returned from it, and the same header instance is handed back to the caller.
        /// </summary>
        public ConstructionKitHeader LoadConstructionKit(ConstructionKitHeader kitHeader)
        {
            this.ConstructionKitService.LoadConstructionKit(kitHeader);
            return kitHeader;
        }

        public bool IsConstructionKitHeaderNameExists(string name, Guid primaryKeyExclude)
        {
            return this.ConstructionKitService.IsNameExists(name, primaryKeyExclude);
        }

        /// <summary>
        /// Header deletion uses the single-argument DeleteByPrimaryKey overload; item deletion
        /// below uses a three-argument overload of the same name.
        /// </summary>
        public CoreErrorInfo DeleteConstructionKitHeader(Guid masterStructureID)
        {
            return this.ConstructionKitService.DeleteByPrimaryKey(masterStructureID);
        }

        /// <summary>
        /// Headers are saved with their options through one Save overload, while
        /// SaveConstructionKitItems uses another overload that takes a collection of items.
        /// </summary>
        public CoreErrorInfo SaveConstructionKitHeader(ConstructionKitHeader kitHeader, SaveConstructionKitHeaderSettings options)
        {
            return this.ConstructionKitService.Save(kitHeader, options);
        }

        /// <summary>
        /// The new header comes back through the out parameter, with the OperationResult reporting
        /// how the creation went.
        /// </summary>
        public OperationResult NewConstructionKitHeader(out ConstructionKitHeader constructionKitHeader)
        {
            return this.ConstructionKitService.NewConstructionKitHeader(out constructionKitHeader);
        }

        public CoreErrorInfo SaveConstructionKitItems(IEnumerable<ConstructionKitItem> items)
        {
            return this.ConstructionKitService.Save(items);
        }

        public ConstructionKitItem NewConstructionKitItem()
        {
            return this.ConstructionKitService.NewConstructionKitItem();
        }

        /// <summary>
        /// Besides the item ID, the service receives the rule-header check flag and the collection
        /// of modified items.
        /// </summary>
        public CoreErrorInfo DeleteConstructionKitItem(Guid masterStructureItemID, bool checkRuleHeader, IEnumerable<ConstructionKitItem> modifiedItems)
        {
            return this.ConstructionKitService.DeleteByPrimaryKey(masterStructureItemID, checkRuleHeader, modifiedItems);
        }

        /// <summary>
        /// The new structure type is passed as a plain int together with the new name and root
        /// element ID.
        /// </summary>
        public ConstructionKitHeadersResponse CopyConstructionKit(Guid copyFromMasterStructureID, string newName, int newTypeOfMasterStructure, Guid newRootInternalElementID)
        {
            return this.ConstructionKitService.Copy(copyFromMasterStructureID, newName, newTypeOfMasterStructure, newRootInternalElementID);
        }

        /// <summary>
        /// Both flags of LoadProductInfos are always passed as true.
        /// </summary>
        public ProductInfos LoadProductInfos()
        {
            return this.ConstructionKitService.LoadProductInfos(true, true);
        }

        public CoreErrorInfo CopyElementRules(ConstructionKitCopyElementRulesSettings constructionKitCopyElementRulesSettings)
        {
            return this.ConstructionKitService.CopyElementRules(constructionKitCopyElementRulesSettings);
        }

        public void InitializeInsertedConstructionKitItems(ConstructionKitInitializeInsertedItemsSettings constructionKitInitializeInsertedItemsSettings)
        {
            this.ConstructionKitService.InitializeInsertedConstructionKitItems(constructionKitInitializeInsertedItemsSettings);
        }

        /// <summary>
        /// Saves the matrix value at once (saveChanges: true) and reports true when the service
        /// returns any non-null result, false when it returns null.
        /// </summary>
        public bool SetCombinationMatrixValue(TreeStructureItem<ConstructionKitItem> item, TreeStructureItem<ConstructionKitItem> dependentItem, CombinationMatrixConstraintValue value)
        {
            var result = this.constructionKitService.SetCombinationMatrixValue(item, dependentItem, value, saveChanges:true);
            return result != null;
        }

        /// <summary>
        /// Unlike SetCombinationMatrixValue, no saveChanges argument is given here, and the
        /// service's bool is returned directly.
        /// </summary>
        public bool FillCombinationMatrixValues(TreeStructureItem<ConstructionKitItem> item, TreeStructureItem<ConstructionKitItem> dependentItem, CombinationMatrixConstraintValue value)
        {
            return this.constructionKitService.FillCombinationMatrixValues(item, dependentItem, value);
        }

        #endregion


        #region CRM GATEWAY
        /// <summary>
        /// Each method in this region forwards to CrmGatewayService. This one takes the proposal as
        /// an argument instead of using CurrentProposal.
        /// </summary>
        public ExportCrmDataResultParameters ProcessAutoExportToCrm(CrmExportTrigger exportTrigger,Proposal proposal)
        {
            return this.CrmGatewayService.ProcessAutoExportToCrm(exportTrigger,proposal);
        }

        /// <summary>
        /// pathToGatewayAssembly defaults to null and is passed on unchanged together with the
        /// chosen CRM system.
        /// </summary>
        public OperationResult SetCrmGatewayClient(CrmSystem crmSystem, string pathToGatewayAssembly = null)
        {
            return this.CrmGatewayService.SetCrmGatewayClient(crmSystem, pathToGatewayAssembly);
        }

        public CrmGatewayLoginProperties CrmGatewayGetRequiredLoginCredentialProperties()
        {
            return this.CrmGatewayService.GetRequiredLoginCredentialProperties();
        }

        public List<CrmGatewayClassDefinition> GetSupportedObjects()
        {
            return this.CrmGatewayService.GetSupportedObjects();
        }

        /// <summary>
        /// The local data model is built for the project and proposal whose IDs are given.
        /// </summary>
        public TreeStructure<CrmGatewayLeegooBuilderDataItem> GetCrmGatewayLocalDataModel(Guid internalProjectId, Guid internalProposalId)
        {
            return this.CrmGatewayService.GetCrmGatewayLocalDataModel(internalProjectId, internalProposalId);
        }

        /// <summary>
        /// startId is optional and defaults to null; the start class name is always required.
        /// </summary>
        public TreeStructure<CrmGatewayImportDataItem> GetCrmGatewayCrmDataModel(string startObjectClassName, string startId=null)
        {
            return this.CrmGatewayService.GetCrmGatewayCrmDataModel(startObjectClassName, startId);
        }

        /// <summary>
        /// Both values come back only through the out parameters.
        /// </summary>
        public void GetCrmTestStartId(out string startId, out string startObjectClassName)
        {
            this.CrmGatewayService.GetCrmTestStartId(out startId, out startObjectClassName);
        }

        public GetDataModelResult ResolveCrmGatewayStructureItem(string id, string className, string parentFullyQualifiedPropertyName)
        {
            return this.CrmGatewayService.ResolveCrmGatewayStructureItem(id, className, parentFullyQualifiedPropertyName);
        }

        public CrmDataValueConverters GetCrmDataValueConverters()
        {
            return this.CrmGatewayService.GetCrmDataValueConverters();
        }

        public CrmGatewayOptions GetCrmGatewayOptions()
        {
            return this.CrmGatewayService.GetCrmGatewayOptions();
        }

        public void SetCrmGatewayOptions(CrmGatewayOptions options)
        {
            this.CrmGatewayService.SetCrmGatewayOptions(options);
        }

        public List<CrmGatewayAssignedDataItem> GetCrmDataAssignedDataItems()
        {
            return this.CrmGatewayService.GetAssignedDataItems();
        }

        /// <summary>
        /// Saving takes a ValueConverterBase while deletion takes the ICrmDataValueConverter
        /// interface; both report success as a bool.
        /// </summary>
        public bool SaveCrmDataValueConverter(ValueConverterBase dataValueConverter)
        {
            return this.CrmGatewayService.SaveCrmDataValueConverter(dataValueConverter);
        }

        public bool DeleteCrmDataValueConverter(ICrmDataValueConverter dataValueConverter)
        {
            return this.CrmGatewayService.DeleteCrmDataValueConverter(dataValueConverter);
        }

        public IEnumerable<string> GetFieldNames(UserTableInfo userTableInfo)
        {
            return this.CrmGatewayService.GetFieldNames(userTableInfo);
        }

        /// <summary>
        /// Forwards under a differently spelled name to GetCrmValueConverterUserTableDictionary
        /// with the same three arguments in the same order.
        /// </summary>
        public IEnumerable<CrmValuePair> GetCrmCalueConverterUserTableDictionary(UserTableInfo userTableInfo, string externalFieldName, string internalFieldName)
        {
            return this.CrmGatewayService.GetCrmValueConverterUserTableDictionary(userTableInfo, externalFieldName,
                internalFieldName);
        }

        /// <summary>
        /// Returns the service's login result, with any error text handed back through errorResult.
        /// </summary>
        public bool CrmGatewayLogin(CrmGatewayLoginProperties loginCredentialProperties, out string errorResult)
        {
            return this.CrmGatewayService.Login(loginCredentialProperties, out errorResult);
        }

        /// <summary>
        /// AssignCrmItem and UpdateAssignment take the same arguments, but only AssignCrmItem
        /// returns a result; isKeyItem defaults to null and is passed on as it is.
        /// </summary>
        public AssignDataItemResult AssignCrmItem(CrmGatewayImportDataItem crmGatewayAssignedDataItem, ICrmDataValueConverter converter, CrmGatewayLeegooBuilderDataItem selectedLeegooBuilderDataItem, AssignmentDirection selectedAssignmentDirection, bool? isKeyItem = null)
        {

            return this.CrmGatewayService.AssignCrmItem(crmGatewayAssignedDataItem, converter, selectedLeegooBuilderDataItem, selectedAssignmentDirection, isKeyItem);
        }

        public void UpdateAssignment(CrmGatewayImportDataItem crmGatewayAssignedDataItem, ICrmDataValueConverter converter, CrmGatewayLeegooBuilderDataItem selectedLeegooBuilderDataItem, AssignmentDirection selectedAssignmentDirection, bool? isKeyItem = null)
        {

            this.CrmGatewayService.UpdateAssignment(crmGatewayAssignedDataItem, converter, selectedLeegooBuilderDataItem, selectedAssignmentDirection, isKeyItem);
        }

        public UnAssignDataItemResult UnAssignCrmItem(CrmGatewayAssignedDataItem crmGatewayAssignedDataItem)
        {
            return this.CrmGatewayService.UnAssignCrmItem(crmGatewayAssignedDataItem);
        }

        /// <summary>
        /// TestCrmDataValueConverter and ConvertCrmDataGatewayValue share a signature and result
        /// type but call different service methods; useReverseMode is passed on unchanged.
        /// </summary>
        public TestCrmDataValueConverterResult TestCrmDataValueConverter(ICrmDataValueConverter valueConverter, string inputValue, bool useReverseMode)
        {
            return this.CrmGatewayService.TestCrmDataValueConverter(valueConverter, inputValue, useReverseMode);
        }

        public TestCrmDataValueConverterResult ConvertCrmDataGatewayValue(ICrmDataValueConverter valueConverter, string inputValue, bool useReverseMode)
        {
            return this.CrmGatewayService.ConvertCrmDataGatewayValue(valueConverter, inputValue, useReverseMode);
        }

        public CompileCustomScriptOneToOneValueConverterResult CompileCustomScriptOneToOneValueConverter(CustomScriptOneToOneValueConverter customScriptOneToOneValueConverter)
        {
            return this.CrmGatewayService.CompileCustomScriptOneToOneValueConverter(customScriptOneToOneValueConverter);
        }

        public string GetCrmCustomScriptDataValueConverterDefaultSourceCode()
        {
            return this.CrmGatewayService.GetCrmCustomScriptDataValueConverterDefaultSourceCode();
        }

        /// <summary>
        /// The addLoginCredentials flag is handed to ExportSettings, which returns the settings as
        /// a string; ImportCrmGatewaySettings takes a settings string and reports success as a
        /// bool.
        /// </summary>
        public string ExportCrmGatewaySettings(bool addLoginCredentials)
        {
            return this.CrmGatewayService.ExportSettings(addLoginCredentials);
        }

        public bool ImportCrmGatewaySettings(string settings)
        {
            return this.CrmGatewayService.ImportSettings(settings);
        }

        #endregion
    }
}
