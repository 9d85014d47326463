using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Reflection;
using System.Threading.Tasks;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Images;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ConcurrentEngineering;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using System;
using System.Data;
using System.IO;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.SysCodesClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TranslationManager;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.DataTransfer.DTO.MailSender;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConcurrentEngineering;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;
using Category = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Category;
using Configuration = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using Constructionkit = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using CrmGateway = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using CrmGatewayClassDefinition = ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses.CrmGatewayClassDefinition;
using GetDataModelResult = ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses.GetDataModelResult;
using SystemEmailNotification = ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SystemEmailNotification;
using CategoryType = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.CategoryType;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Defines all methodes for modules
    /// </summary>
    public interface IProjectAndConfigurationService : ISecureHostableService
    {
        #region CRMGataway

        /// <summary>
        /// Invoked with the trigger that caused the export and the proposal being exported.
        /// </summary>
        CommonTypes.Parameterclasses.ExportCrmDataResultParameters ProcessAutoExportToCrm(CrmGateway.CrmExportTrigger exportTrigger,
            Proposal proposal);

        /// <summary>
        /// pathToGatewayAssembly defaults to null, so a plain call passes no assembly path.
        /// </summary>
        ZENSANIA.DataTransfer.DTO.Common.OperationResult SetCrmGatewayClient(CrmGateway.CrmSystem crmSystem, string pathToGatewayAssembly = null);

        CrmGateway.CrmGatewayLoginProperties CrmGatewayGetRequiredLoginCredentialProperties();

        List<CrmGatewayClassDefinition> GetSupportedObjects();

        TreeStructure<CrmGateway.CrmGatewayLeegooBuilderDataItem> GetCrmGatewayLocalDataModel(Guid internalProjectId,
            Guid internalProposalId);

        /// <summary>
        /// startId defaults to null.
        /// </summary>
        TreeStructure<CrmGateway.CrmGatewayImportDataItem> GetCrmGatewayCrmDataModel(string startObjectClassName, string startId = null);
        /// <summary>
        /// Both values come back through out parameters. Judging by their names, they match the two
        /// inputs of GetCrmGatewayCrmDataModel.
        /// </summary>
        void GetCrmTestStartId(out string startId, out string startObjectClassName);

        GetDataModelResult ResolveCrmGatewayStructureItem(string id, string className, string parentFullyQualifiedPropertyName);

        CrmGateway.ValueConverter.CrmDataValueConverters GetCrmDataValueConverters();
        CrmGateway.CrmGatewayOptions GetCrmGatewayOptions();
        void SetCrmGatewayOptions(CrmGateway.CrmGatewayOptions options);

        List<CrmGateway.CrmGatewayAssignedDataItem> GetCrmDataAssignedDataItems();

        bool SaveCrmDataValueConverter(ValueConverterBase dataValueConverter);
        bool DeleteCrmDataValueConverter(ICrmDataValueConverter dataValueConverter);

        IEnumerable<string> GetFieldNames(Common.DataTransferObjects.TravelMode.UserTableInfo userTableInfo);

        IEnumerable<CrmGateway.CrmValuePair> GetCrmCalueConverterUserTableDictionary(Common.DataTransferObjects.TravelMode.UserTableInfo userTableInfo, string externalFieldName, string internalFieldName);

        /// <summary>
        /// On failure the reason comes back through errorResult.
        /// </summary>
        bool CrmGatewayLogin(CrmGateway.CrmGatewayLoginProperties loginCredentialProperties, out string errorResult);

        /// <summary>
        /// isKeyItem is a nullable bool that defaults to null, meaning the caller leaves it unset.
        /// </summary>
        AssignDataItemResult AssignCrmItem(CrmGateway.CrmGatewayImportDataItem crmGatewayAssignedDataItem,
            ICrmDataValueConverter converter,
            CrmGateway.CrmGatewayLeegooBuilderDataItem selectedLeegooBuilderDataItem,
            AssignmentDirection selectedAssignmentDirection, bool? isKeyItem = null);

        /// <summary>
        /// Takes the same parameters as AssignCrmItem, including the optional nullable isKeyItem.
        /// </summary>
        void UpdateAssignment(CrmGateway.CrmGatewayImportDataItem crmGatewayAssignedDataItem,
            ICrmDataValueConverter converter,
            CrmGateway.CrmGatewayLeegooBuilderDataItem selectedLeegooBuilderDataItem,
            AssignmentDirection selectedAssignmentDirection, bool? isKeyItem = null);

        UnAssignDataItemResult UnAssignCrmItem(CrmGateway.CrmGatewayAssignedDataItem crmGatewayAssignedDataItem);

        /// <summary>
        /// Takes the same parameters and return type as ConvertCrmDataGatewayValue; useReverseMode
        /// selects the conversion direction.
        /// </summary>
        TestCrmDataValueConverterResult TestCrmDataValueConverter(ICrmDataValueConverter valueConverter, string inputValue,
            bool useReverseMode);

        TestCrmDataValueConverterResult ConvertCrmDataGatewayValue(ICrmDataValueConverter valueConverter,
            string inputValue,
            bool useReverseMode);

        CompileCustomScriptOneToOneValueConverterResult CompileCustomScriptOneToOneValueConverter(
            CustomScriptOneToOneValueConverter customScriptOneToOneValueConverter);

        string GetCrmCustomScriptDataValueConverterDefaultSourceCode();

        /// <summary>
        /// addLoginCredentials controls whether login credentials are written into the exported
        /// settings string.
        /// </summary>
        string ExportCrmGatewaySettings(bool addLoginCredentials);
        /// <summary>
        /// Accepts a settings string, such as the one ExportCrmGatewaySettings produces.
        /// </summary>
        bool ImportCrmGatewaySettings(string settings);

        /// <summary>
        ///  Imports the crm data. This implementation uses the IClientCommunicationService for showing a progress dialog. Please use the other overload of this method form
        /// inside the LogicService or if you need the progress information an your own.
        /// </summary>
        /// <param name="importCrmDataParameters">The import crm data parameters.</param>
        /// <param name="assignedDataItems">The assigned data items.</param>
        /// <returns></returns>
        ImportCrmDataResultParameters ImportCrmData(ImportCrmDataParameters importCrmDataParameters, IEnumerable<CrmGateway.CrmGatewayAssignedDataItem> assignedDataItems = null);

        ExportCrmDataResultParameters ExportCrmData(ExportCrmDataParameters exportCrmDataParameters);

        TestImportCrmDataResultParameters TestImportCrmData(TestImportCrmDataParameters testImportCrmDataParameters,
            IEnumerable<CrmGateway.CrmGatewayAssignedDataItem> assignedDataItems);

        TestExportCrmDataResultParameters TestCrmExportData(TestExportCrmDataParameters TestexportCrmDataParameters);

        GetPossibleCrmGatewayClientAssemblyFileNamesReturnParameter GetPossibleCrmGatewayClientAssemblyFileNames();

        /// <summary>
        /// Both ids come back as nullable Guids, so null means no related project or proposal was
        /// returned.
        /// </summary>
        void GetCrmRelatedProjectAndProposal(string startId, out Guid? relatedProjectId, out Guid? relatedProposalId);

        ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.CrmSystem CrmGetFirstUsedCrmSystem();

        #endregion

        #region TravelModeService

        /// <summary>
        /// progressDetailsInfo is optional and defaults to null.
        /// </summary>
        OperationResult ChangeToTravelMode(SqlCredentials credentialsToLocalSqlServer, TravelModeProposalCandidates proposalCandidates, TravelModeProgressDetailsInfo progressDetailsInfo = null);

        /// <summary>
        /// Both the progress info and the problems object are optional and default to null.
        /// </summary>
        OperationResult QuitTravelMode(TravelModeProposalCandidates proposalCandidates, TravelModeProgressDetailsInfo progressDetailsInfo = null, TravelModeProblems travelModeProblems = null);

        /// <summary>
        /// The answer comes back through isInUse; the OperationResult reports whether the check
        /// itself succeeded.
        /// </summary>
        OperationResult IsTravelModeInUse(SqlCredentials credentialsToLocalTripDb, out bool isInUse);

        /// <summary>
        /// retention and autoCleanup are passed straight in as the change tracking options.
        /// </summary>
        OperationResult SetChangeTrackingOptions(int retention, bool autoCleanup);

        /// <summary>
        /// As with IsTravelModeInUse, the OperationResult reports whether the check ran, and isOk
        /// carries the answer.
        /// </summary>
        OperationResult IsLocalSqlServierWorkingAndAlreadyConfigured(SqlCredentials sqlCredentials, out bool isOk);

        OperationResult DiscoverLocalSqlServers(out List<string> servers);

        /// <summary>
        /// The export comes back through an out parameter; progress reporting is optional.
        /// </summary>
        OperationResult ExportTestDatabase(out DatabaseExport exportedData, TravelModeProgressDetailsInfo progressDetailsInfo = null);

        /// <summary>
        /// Produces a file name, not in-memory data like ExportTestDatabase. The name can be passed
        /// to OverwriteLocalBaseDataWithTestDatabase.
        /// </summary>
        OperationResult ExportCompressedTestDatabase(out string exportedDataFileName, TravelModeProgressDetailsInfo progressDetailsInfo = null);

        /// <summary>
        /// Takes a file name, such as the one ExportCompressedTestDatabase produces.
        /// </summary>
        OperationResult OverwriteLocalBaseDataWithTestDatabase(string importDataFileName, TravelModeProgressDetailsInfo progressDetailsInfo = null);

        /// <summary>
        /// The params arguments are free-form strings that go with the chosen operation.
        /// </summary>
        TravelModeProgressDetailsInfo GetTravelModeWorkFlow(TravelModeOperation operation, TravelModeProposalCandidates proposalCandidates, params string[] arguments);
        #endregion

        #region IdentityService

        /// <summary>
        /// Looks up the user by login name; GetUserPrimaryKey looks up by Guid.
        /// </summary>
        LBUser GetUser(string loginname);

        void GetUserLanguageAndProfile(string loginname, out string language, out string profile);

        /// <summary>
        /// forceReload defaults to false, so cached data may be returned.
        /// </summary>
        LBUser GetUserPrimaryKey(Guid primaryKey, bool forceReload = false);

        ServerAndDatabaseInfo GetServerAndDatabaseInfo(bool includeSqlServerInfos);

        IList<DataTable> GetKpiInfo();

        TravelModeInfo GetTravelModeInfos(SqlCredentials credentialsToLocalSqlServer);

        string GetDatabaseName();

        #endregion

        #region ValidationService
        IValidationService ValidationService
        {
            get;
        }
        #endregion

        #region IdentityService
        IIdentityService IdentityService
        {
            get;
        }
        #endregion

        #region DocumentDataService
        IDocumentDataService DocumentDataService
        {
            get;
        }
        #endregion

        #region DocumentGeneratorService
        IDocumentGeneratorService DocumentGeneratorService
        {
            get;
        }
        #endregion

        #region CategoryService
        ICategoryService CategoryService
        {
            get;
        }
        #endregion

        #region ImageService
        IImageService ImageService
        {
            get;
        }
        #endregion

        #region IScriptDocumentationService
        IScriptDocumentationService ScriptDocumentationService
        {
            get;
        }
        #endregion

        #region TemplateService
        ITemplateService TemplateService
        {
            get;
        }
        #endregion

        #region ITemplateInventoryService
        ITemplateInventoryService TemplateInventoryService
        {
            get;
        }
        #endregion

        #region DocumentService
        IDocumentService DocumentService
        {
            get;
        }
        #endregion

        #region TextService
        ITextService TextService
        {
            get;
        }
        #endregion

        #region TelemetryService
        ITelemetryService TelemetryService
        {
            get;
        }
        #endregion

        #region SysSettingsService
        ISysSettingsService SysSettingsService
        {
            get;
        }
        #endregion

        #region TextTranslationService
        ITextTranslationService TextTranslationService
        {
            get;
        }
        #endregion

        #region Attributes
        LocalAttributesDictionary GetLocalAttributesForComponents(IList<Guid> componentIDs);
        GlobalAttributesDictionary GetGlobalAttributes(IList<Guid> componentIDs);
        LocalAttributesDictionary LoadAllLocalAttributes(Guid internalProposalId);
        #endregion

        #region StopCurrentAction
        /// <summary>
        /// Raised after SetCurrentActionStoppedByUser is called, so long-running work can subscribe
        /// and stop.
        /// </summary>
        event EventHandler CurrentActionStoppedByUserEvent;
        /// <summary>
        /// Signals the stop request that subscribers of CurrentActionStoppedByUserEvent receive.
        /// </summary>
        void SetCurrentActionStoppedByUser();
        #endregion

        #region ViewName
        IEnumerable<string> GetViewNames(Guid userID);
        #endregion

        #region Calculation
        SysCodes LoadAllSysCodes(string language);
        #endregion

        #region Configuration
        Proposal CreateDummyProposal(List<TreeStructureItem<Configuration.ConfigurationItem>> rootNodes);
        #endregion

        #region Proposal
        [Obsolete("Use GetProposal(GetProposalArgs parameter) instead")]
        Proposal GetProposal(Guid internalProposalId, bool doNotUseCache = false);

        /// <summary>
        /// Returns the DTO entity Proposal wrapped in Result, not the data-access Proposal that the
        /// older overload returns.
        /// </summary>
        Result<Common.DataTransferObjects.Entity.Proposal> GetProposal(GetProposalArgs parameter);

        Proposal GetProposalByProposalID(string proposalID);
        #endregion

        #region Configuration
        Configuration.Configuration GetConfiguration(Guid proposalID, out string errorMessage);

        Tuple<GlobalAttributes, LocalAttributes> GetAttributes(Guid configurationItemID, int[] path);
        #endregion

        #region Calculation
        IEnumerable<ViewColumnDefinition> GetCalculationColumnDefinitions(string viewName, string language, Guid userID, Guid proposalID);

        CalculationData GetCalculationDataForProposal(Guid internalProposalId, string viewName, string language, Guid userID);

        ResultType SaveCalculationInputData(IEnumerable<CellDataObjectUpdateInfo> data);
        #endregion

        #region Proposal
        ProposalReturns InitializeCustomer(Guid proposalID);

        ProposalReturns SaveProposalCustomerThin(Proposal proposal);

        CoreErrorInfo SaveProposalCustomer(Proposal proposal);

        LocalAttributes LoadAttributes(ConfigurationItem configurationItem);
        LocalAttributes LoadLocalAttributes(ConfigurationItem configurationItem);

        void InitializeCustomer(Proposal proposal);

        List<string> GetCustomConfigurationItemOrigins();

        #endregion

        #region ApplicationTitle
        string GetApplicationTitle();
        #endregion

        #region StatusBar
        void SetStatusText(string text);
        string GetStatusBarHistory();
        #endregion

        #region CacheService
        List<CacheInfo> GetCacheInfo();
        #endregion

        #region Configurator

        #region Attributes
        CoreErrorInfo SaveAttributeDefinitions(IList<AttributeDefinitionItem> attrItems);
        AttributeDefinitionItem NewAttributeDefinitionItem();
        AttributeDefinitions GetAttributeDefinitionByClassificationID(Guid classificationID);
        AttributeDefinitions GetAttributeDefinitionsByAttributeNames(IEnumerable<string> attributeDefinitionItemNames);
        AttributeRangeValuesDictionary GetLocalAttributeRangeValues(IList<Guid> localAttributeIDs);
        CoreErrorInfo SaveAttributeRangeValues(IList<AttributeRangeValue> attributeRangeValues);
        AttributeRangeValue NewAttributeRangeValue();
        CoreErrorInfo CopyAttributeDefinitionItem(Guid copyFromLocalAttributeID, Guid internalClassificationID, string attributeName);
        #endregion
        #endregion

        #region Calculation

        #region CalculationData
        CalculationDataColumns GetCalculationDataColumns(CalculationDataTableType tableType);

        CoreErrorInfo AlterCalculationDataTables(CalculationDataColumns columns);
        #endregion

        #region StammCalculationData
        Dictionary<string, string> GetStammCalculationFilterCriteria();
        #endregion

        #region Calculation
        Result<ConfigurationCalculationData> GetAvailableCalculationViews(LoadViewColumnsParameter parameter);
        ConditionalCalculationDataChanges SetCalculationDataValue(
            Guid componentId,
            ConfigurationCalculationDataColumnBase configurationCalculationDataColumn,
            string value,
            string oldValue,
            PropertyValueSource valueSource,
            ConfigurationCalculationDataColumnView calculationDataColumnView,
            out object resultValue, out CoreErrorInfo errorInfo);

        void ReplaceCalculationValues(IEnumerable<Guid> componentIds,
            ConfigurationCalculationDataColumnBase configurationCalculationDataColumn,
            ConfigurationCalculationDataColumnView calculationDataColumnView,
            object searchValue, object replaceValue);

        Dictionary<Guid, string> GetCalculationViewHeaders(string calculationDataColumnViewName, Guid internalProposalId);

        void FireOnCalculationViewInitialized(CalculationGridDataSource calculationGridDataSource);
        #endregion

        #region CalculationData
        CalculationDataRegularFieldRangeValues GetCalculationDataRegularFieldRangeValues(string fieldName);

        CoreErrorInfo SetSpecializedCalculationDataFieldValue(Guid componentID, string fieldName, object value);

        CoreErrorInfo UnspecializeAllCalculationData(Guid componentID);

        #endregion

        #region StammCalculationData
        ConditionalPropertyDataChanges ProcessStammCalculationDataItemFilterCriterion(Guid componentId, string propertyBreadCrumb);
        #endregion

        #endregion

        #region Category
        /// <summary>
        /// Takes one name per culture. parent is nullable: null passes no parent category.
        /// </summary>
        Guid NewCategory(Dictionary<System.Globalization.CultureInfo, string> dict,
                         Guid? parent,
                         CategoryType type);

        /// <summary>
        /// removeChildren decides whether child categories are removed together with this one.
        /// </summary>
        void RemoveCategory(Guid categoryId, bool removeChildren);

        /// <summary>
        /// The id is nullable Guid.
        /// </summary>
        Category GetCategoryById(Guid? id);

        List<Guid> GetSubCategories(Guid categoryId);

        OperationResult SaveCategory(Category category);
        #endregion

        #region ClaimService

        IEnumerable<ClaimInfo> GetClaimsHierarchie();

        GroupRights GetUserGroupRights(ILBUsergroup userGroup);

        bool AddClaim(Guid lbUserGroupId, string resource, string action);

        bool RemoveClaim(Guid lbUserGroupId, string resource, string action);

        bool ChangePassword(LBUser lbUser, string oldPassword, string newPassword);

        bool ChangeAnotherUsersPassword(LBUser user, string newPassword);

        void FixAllCheckSums();

        void AddCustomClaim(ClaimInfo customClaim);

        void RemoveCustomClaim(ClaimInfo customClaim);
        #endregion

        #region Companies

        Companies GetCompanies();

        CompaniesResponse GetCompaniesWithFilter(FilterQuery filterCompany, NavigationSource? navigationSource);

        Persons GetPersonsByCompanyID(Guid companyID);

        CoreErrorInfo SaveCompany(CompanyItem companyItem);

        /// <summary>
        /// Uses the DeleteByPrimaryKeySettings type from the AddressData namespace. ElementClasses
        /// declares a type of the same name, hence the full qualification.
        /// </summary>
        CoreErrorInfo DeleteCompany(Guid ID, Server.DataAccess.Core.AddressData.DeleteByPrimaryKeySettings settings);

        CompanyItem GetCompanyByPrimaryKey(Guid ID);

        PersonItem GetPersonByPrimaryKey(Guid ID);

        CompanyItem NewCompany();

        CompanyItem NewInterestedParty();

        Persons GetPersonsByCompanyIDWithFilter(Guid companyID, FilterQuery filterPerson);

        Persons LoadPersonsOfAllLBUsers(FilterQuery filterPerson);

        CoreErrorInfo SavePerson(PersonItem personItem);

        CoreErrorInfo DeletePerson(Guid ID);

        PersonItem NewPerson(Guid companyID);

        LBUsers GetLBUsersByPersonID(Guid personID);

        bool CompanyIDExists(string companyID);

        bool PersonIDExists(string personID);

        bool CompanyIsInUse(Guid internalCompanyID);

        bool PersonIsInUse(Guid internalPersonID);

        Result<ApplyQueryResult<List<Common.DataTransferObjects.Entity.CompanyItem>>> LoadCompanies(LoadCompaniesParameter parameter);

        #endregion

        #region ComplementTables

        void ComplementTableServiceReloadData();

        List<ComplementTableItem> GetAllComplementTables();

        List<Common.CommonTypes.ComplementTables.TableInfoItem> ComplementTablesGetTableMetaData();

        List<KeyValuePair<string, string>> ComplementTablesGetPrimaryKeys();

        void DeleteComplementTable(ComplementTableItem complementTableItem);

        void SaveComplementTable(ComplementTableItem complementTableItem);

        #endregion

        #region Concurrent Engineering

        IEnumerable<ConcurrentEngineeringEntryPointInfo> LoadConcurrentEngineeringEntryPointInfos(LoadEntryPointInfoSettings loadEntryPointInfoSettings);

        CoreResponse<ConcurrentEngineeringCheckoutInfo> SetConcurrentEngineeringEntryPoint(ConcurrentEngineeringEntryPointSettings entryPointSettings);

        List<ConcurrentEngineeringCheckoutInfo> LoadConcurrentEngineeringCheckoutInfos(LoadEntryPointInfoSettings loadEntryPointInfoSettings);

        #endregion

        #region ConfigurationService

        CoreErrorInfo LoadConfiguration(Proposal proposal);

        /// <summary>
        /// Three overloads share this name: by Proposal, by LoadConfigurationParameters, and by
        /// proposal id. Only the last returns the configuration itself, with errors through
        /// errorMessage.
        /// </summary>
        CoreErrorInfo LoadConfiguration(LoadConfigurationParameters loadConfigurationParameters);
        Configuration.Configuration LoadConfiguration(Guid internalProposalID, out string errorMessage);

        Result<Configuration.Configuration> GetPricingConfiguration(GetPricingConfigurationParameters args);

        Result<ResetPricingDataReturnParameter> ResetPricingData(ResetPricingDataParameter args);

        void Accumulate(Configuration.Configuration configuration, string vkFields);

        /// <summary>
        /// On failure the reason comes back through errorMessage.
        /// </summary>
        TreeStructureItem<ConfigurationItem> InsertConfigurationItem(InsertConfigurationItemParameters insertConfigurationItemParameters, out string errorMessage);

        string SubstituteDescription(ConfigurationItem configurationItem, string description, string language, string culture);

        void SubstituteConfigurationItemDescription(Configuration.Configuration configuration, ConfigurationItem configurationItem, bool fillWithDescription, bool withSubComponents);

        TreeStructureItem<ConfigurationItem> CreateConfigurationItemFromElement(
            CreateConfigurationItemParameters createConfigurationItemParameters, out string errorMessage);

        Result<MoveConfigurationItemsReturnParameters> MoveConfigurationItems(MoveConfigurationItemsParameters args);

        TreeStructureItem<ConfigurationItem> CreateConfigurationItemFromConstructionKitItem(
            Proposal proposal,
            ConstructionKitItem constructionKitItem,
            Guid? referenceItemId,
            TreeStructureItemInsertMode insertMode,
            bool doNotStartElementScript = false);

        /// <summary>
        /// The element is given by its string id. doNotStartElementScript defaults to false, as in
        /// CreateConfigurationItemFromConstructionKitItem.
        /// </summary>
        TreeStructureItem<ConfigurationItem> CreateDummyConfigurationItemFromElement(string elementId,
            bool doNotStartElementScript = false);

        CoreErrorInfo DeleteConfigurationItem(Guid componentId);

        /// <summary>
        /// isManuallyDelete defaults to false.
        /// </summary>
        CoreErrorInfo DeleteConfigurationItems(List<Guid> componentIds, bool isManuallyDelete = false);

        /// <summary>
        /// deleteFromComplementTable defaults to false, so complement table entries are left in
        /// place unless the caller asks.
        /// </summary>
        CoreErrorInfo ClearConfigurationItems(IList<Guid> componentIds, bool deleteFromComplementTable = false);

        /// <summary>
        /// Errors come back through the out CoreErrorInfo, not the return value.
        /// </summary>
        TreeStructureItem<ConfigurationItem> ReplaceConfigurationItem(
            ReplaceConfigurationItemParameters replaceConfigurationItemParameters, out CoreErrorInfo coreErrorInfo);

        List<TreeStructureItem<ConfigurationItem>> GetEqualConfigurationItems(Configuration.Configuration configuration, TreeStructureItem<ConfigurationItem> configurationItem);

        CoreErrorInfo SaveConfiguration();

        ComponentDictionary LoadTransactionDataDictionary(Guid componentId);

        void LoadElementDictionaryToProposal();

        void AddAllDictionaryEntriesToProposal(Proposal currentProposal, string firstLanguage, string secondLanguage);

        bool ClearSpecializedDescription(Guid componentId, string language);

        /// <summary>
        /// Returns the saved dictionary entry; errors come back through errorInfo.
        /// </summary>
        ComponentDictionaryEntry SaveSpecializedDescription(Guid componentId, string language, string description, out CoreErrorInfo errorInfo);

        CoreErrorInfo InitializeConfigurationFromConstructionKit(Proposal proposal, ConstructionKitHeader constructionKitHeader);

        IEnumerable<ConfigurationItem> CheckSubstituteConfigurationItemsDescriptions(ConfiguratorLogicServiceMode logicServiceMode, bool fillWithDescription, Guid componentID);

        void RefreshSubstituteConfigurationItemsDescriptions(Guid componentID, bool fillWithDescription, bool withSubComponents);

        void RefreshConfigurationWithMasterData();

        CoreErrorInfo CopyGlobalAttributes(ConfigurationItem sourceConfigurationItem, ConfigurationItem destinationConfigurationItem);

        IEnumerable<string> GetAvailableAdditionalPropertiesForRefreshWithMasterData();

        void SetComponentsAsSourceConfiguration(Configuration.Configuration configuration);

        /// <summary>
        /// referenceDate is nullable and defaults to null.
        /// </summary>
        Result<List<ConstructionKitHeader>> IsPartOfAPriceList(Guid internalElementId, DateTime? referenceDate = null);

        /// <summary>
        /// This method should be the only one to manage the edit state (IsInWaitEditMode) of a component.
        /// It should handle the program events, ensure that checked out other components are checked out
        /// too.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        Result<SetEditStateReturnParameter> SetEditState(SetEditStateParameter args);
        #endregion

        #region ConfigurationProtocolService
        IEnumerable<ConfigurationProtocolDefinitionInfo> GetConfigurationProtocolDefinitionInfos();

        CoreErrorInfo SaveConfigurationProtocolDefinitionInfos(IEnumerable<ConfigurationProtocolDefinitionInfo> configurationProtocolDefinitionInfos);

        IEnumerable<ConfigurationProtocolInfo> LoadConfigurationProtocol(Guid internalProposalID);

        CoreErrorInfo DeleteProtocolEntries(Guid internalProposalID, bool runningInTravelMode, IEnumerable<ConfigurationProtocolInfo> protocolInfos);

        bool AddConfigurationProtocolComment(ProtocolCommentSettings protocolCommentSettings);
        #endregion

        #region Configurator

        #region Configurator
        ConfiguratorItem LoadConfigurator(Guid configuratorID, Guid configuratorVersionID);

        IEnumerable<ConfiguratorItem> LoadAllConfigurators(FilterQuery filterElement, bool mustCheckCustomRights);
        IEnumerable<ConfiguratorItem> LoadAllAttributeDefinitions(bool checkUserRights);
        #endregion

        #region ConfiguratorVersion
        IEnumerable<ConfiguratorVersionItem> LoadVersionsForConfiguratorItem(Guid configuratorID);

        CoreErrorInfo SaveConfiguratorAttribute(ConfiguratorAttribute attribute,
            ConfiguratorAttributeValues attributeValues);

        CoreErrorInfo SaveConfiguratorGUIDefinitions(GUIDefinitions guiDefinitions);

        CoreErrorInfo SaveConfiguratorAttributeGroups(ConfiguratorAttributeGroups attributeGroups);
        #endregion

        #region Logic
        IEnumerable<RuleHeader> GetAttributeRuleHeaders(Guid configuratorAttributeID);

        IEnumerable<RuleHeader> GetConstructionKitItemRuleHeaders(Guid constructionKitItemID);

        ConfiguratorRuleHeaderInfo GetRuleHeaderInfo(Guid ruleHeaderID);

        CoreErrorInfo SaveRuleHeader(RuleHeader ruleHeader,
            ConfiguratorRuleHeaderInfo ruleHeaderInfo);

        CoreErrorInfo SetReleaseStatusOfRules(RuleHeaderLogicType logicType,
            ConfiguratorReleaseStatus releaseStatus);

        /// <summary>
        /// Returns the refreshed rule header list and the new header id through out parameters.
        /// </summary>
        CoreErrorInfo CreateAttributeRuleHeader(Guid configuratorAttributeID, out IEnumerable<RuleHeader> ruleHeaders, out Guid newRuleHeaderID);

        /// <summary>
        /// Returns the refreshed rule header list through an out parameter.
        /// </summary>
        CoreErrorInfo DeleteAttributeRuleHeader(Guid configuratorAttributeID, Guid ruleHeaderID, out IEnumerable<RuleHeader> ruleHeaders);

        /// <summary>
        /// Same out-parameter pattern as CreateAttributeRuleHeader, keyed by the master structure
        /// item.
        /// </summary>
        CoreErrorInfo CreateStructureItemRuleHeader(Guid masterStructureItemID, out IEnumerable<RuleHeader> ruleHeaders, out Guid newRuleHeaderID);

        CoreErrorInfo DeleteStructureItemRuleHeader(Guid masterStructureItemID, Guid ruleHeaderID, out IEnumerable<RuleHeader> ruleHeaders);
        #endregion

        #region ConstructionKitHeader/-Items
        TreeStructure<ConstructionKitItemInfo> GetConstructionKitTreeInfo();

        CoreErrorInfo SaveConstructionKitItemInfos(IEnumerable<ConstructionKitItemInfo> items);
        #endregion

        #endregion

        #region ConfiguratorMaintenance
        #region ConfiguratorVersionItem
        CoreErrorInfo SaveConfiguratorVersion(ConfiguratorVersionItem configuratorVersionItem);

        /// <summary>
        /// The created version comes back through an out parameter.
        /// </summary>
        CoreErrorInfo CreateConfiguratorVersionItem(ConfiguratorVersionItemSettings configuratorVersionItemSettings, out ConfiguratorVersionItem configuratorVersionItem);

        void ChangeActiveConfiguratorVersion(Guid activeConfiguratorVersionID);

        CoreErrorInfo DeleteConfiguratorVersion(Guid configuratorVersionID);
        #endregion

        #region ConfiguratorDefinition
        CoreErrorInfo SaveConfiguratorDefinition(ConfiguratorItem configuratorItem);

        /// <summary>
        /// Both the new configurator item and its first version come back through out parameters.
        /// </summary>
        CoreErrorInfo CreateConfiguratorDefinition(ConfiguratorItem configuratorItemInput,
                                                           out ConfiguratorItem newConfiguratorItem, out ConfiguratorVersionItem newConfiguratorVersionItem);

        CoreErrorInfo DeleteConfiguratorDefinition(Guid configuratorID);

        CoreResponse<ConfiguratorItem> CopyConfiguratorDefinition(CopyConfiguratorDefinitionSettings copyConfiguratorDefinitionSettings);

        IEnumerable<Guid> LoadProposalIDsContainingConfigurator(Guid configuratorID);

        CoreErrorInfo SetActiveVersionAsStandardVersion();
        #endregion

        #region ConfiguratorItemInfos

        ConfiguratorItemInfos LoadConfiguratorAttributeDefinitionInfos(Guid configuratorID, bool mustCheckUsedInConfigurators = false);

        CoreErrorInfo CopyConfiguratorAttributesFromAttributeDefinition(Guid targetConfiguratorID,
            Guid sourceAttributeDefinitionID,
            IEnumerable<Guid> configuratorAttributeIDsToCopy,
            Guid? targetConfiguratorAttributeGroupID);

        CoreErrorInfo CopyAttributeGroupsFromAttributeDefinition(Guid sourceAttributeDefinitionID,
            IEnumerable<Guid> configuratorAttributeGroupIDsToCopy);

        /// <summary>
        /// Returns the group sequences changed by the delete, keyed by group id.
        /// </summary>
        CoreErrorInfo DeleteConfiguratorAttributeGroup(Guid configuratorID, Guid attributeGroupID,
        out Dictionary<Guid, int> changedGroupSequence);

        /// <summary>
        /// Returns the attribute sequences changed by the delete, keyed by attribute id.
        /// </summary>
        CoreErrorInfo DeleteConfiguratorAttribute(Guid configuratorAttributeID, out Dictionary<Guid, int> changedAttributeSequence);
        /// <summary>
        /// Returns the value sequences changed by the delete, keyed by value id.
        /// </summary>
        CoreErrorInfo DeleteConfiguratorAttributeValue(Guid configuratorAttributeValueID, out Dictionary<Guid, int> changedAttributeValueSequence);

        /// <summary>
        /// parentGroupID is nullable: null passes no parent group.
        /// </summary>
        ConfiguratorAttributeGroup CreateConfiguratorAttributeGroup(Guid configuratorID, Guid? parentGroupID,
            out ConfiguratorAttributeGroupDictionaryEntry currentGroupDictionaryEntry);

        ConfiguratorAttribute CreateConfiguratorAttribute(Guid configuratorID, string startVersion,
            out ConfiguratorAttributeDictionaryEntry currentAttributeDictionaryEntry);
        ConfiguratorAttributeValue CreateConfiguratorAttributeValue(Guid configuratorAttributeID, string startVersion,
            out ConfiguratorAttributeValueDictionaryEntry currentAttributeValueDictionaryEntry);

        IEnumerable<ConfiguratorAttributeValue> LoadConfiguratorAttributeValuesFromAttributeDefinition(Guid attributeDefinitionID, string attributeName);

        CoreErrorInfo CopyAttributeValuesFromAttributeDefinition(Guid targetConfiguratorID,
            Guid sourceAttributeDefinitionID,
            string attributeName,
            IEnumerable<Guid> configuratorAttributeValueIDsToCopy);

        CoreErrorInfo SaveConfiguratorAttributeDefinitionInfos(ConfiguratorItemInfos attributeDefinitionInfos);

        #endregion

        #region ConfiguratorFormula
        IEnumerable<ConfiguratorFormula> GetFormulasOfActiveConfigurator();

        CoreErrorInfo DeleteConfiguratorFormula(Guid formulaID);

        CoreErrorInfo SaveConfiguratorFormula(ConfiguratorFormula configuratorFormula);

        IEnumerable<ConfiguratorFormula> LoadAllConfiguratorFormulas();
        #endregion

        #region ConfiguratorQueries
        IEnumerable<ConfiguratorLookup> GetQueriesOfActiveConfigurator();

        CoreErrorInfo DeleteConfiguratorQuery(Guid lookupID);

        CoreErrorInfo SaveConfiguratorQuery(ConfiguratorLookup configuratorQuery);

        IEnumerable<ConfiguratorLookup> LoadAllConfiguratorQueries();
        #endregion

        #region AvailableMathematicExpressions
        IEnumerable<MathParserExpressionInfo> GetAvailableMathematicExpressions();
        #endregion

        #region Cache Invaliation
        /// <summary>
        /// Notifies the configurator service that the base data has been updated.
        /// </summary>
        /// <param name="nofifyBaseDataUpdatedType">Type of the nofify base data updated.</param>
        void NotifyBaseDataUpdated(NofifyBaseDataUpdatedType nofifyBaseDataUpdatedType);

        /// <summary>
        /// Invalidate the configurator cache (for all users.)
        /// </summary>
        void ClearConfiguratorCache();

        #endregion

        #region Maintanance

        #region AttributeDefinition
        #region AttributeDefinition methods which instantly change the database

        /// <summary>
        /// Creates the and save the attribute definition. The outputed new configurator item is not loaded entirely and missing data has to be loaded afterwards if necessary.
        /// </summary>
        /// <param name="attributeDefinitionCreationSettings">The attribute definition creation settings.</param>
        /// <param name="newAttributeDefinition">The new attribute definition.</param>
        /// <returns></returns>
        CoreErrorInfo CreateAttributeDefinition(
            AttributeDefinitionCreationSettings attributeDefinitionCreationSettings, out ConfiguratorItem newAttributeDefinition);

        CoreErrorInfo UpdateAttributeDefinitionChangesInConfigurators(Guid attributeDefinitionID, IEnumerable<ConfiguratorAttributeValueAssignmentInfo> attributeValueAssignmentInfos);
        #endregion

        #region AttributeRenaming

        /// <summary>
        /// Changes one or more attribute names in configurators. A null attributeDefinitionID targets all existing Configurators.
        /// </summary>
        /// <param name="attributeDefinitionID"></param>
        /// <param name="attributeNameChanges">Dictionary containing key=CurrentName and value=NewName</param>
        /// <returns></returns>
        CoreResponse<ConfiguratorObjectUsageInfo> ChangeConfiguratorAttributeNames(Guid? attributeDefinitionID,
            Dictionary<string, string> attributeNameChanges);
        #endregion

        #region Attributes

        /// <summary>
        /// Both results come back through out dictionaries keyed by string.
        /// </summary>
        CoreErrorInfo LoadAttributesWithValuesOnlyOccurenceLists(Guid attributeDefinitionID,
            out Dictionary<string, List<string>> attributesWithValuesOnlyInConfigurators,
            out Dictionary<string, List<string>> attributesWithValuesOnlyInAttributeDefinition);
        #endregion

        #region Dependencies
        IEnumerable<string> GetDependendConfiguratorsWithAttributeGroup(Guid attributeDefinitionID, string groupName);

        IEnumerable<string> GetDependendConfiguratorsWithAttribute(Guid attributeDefinitionID, string attributeName);

        IEnumerable<string> GetDependendConfiguratorsWithAttributeValues(Guid attributeDefinitionID, string attributeName,
            string attributeValue);

        bool IsConfiguratorAttributeUsedInConfigurations(Guid configuratorAttributeID);
        #endregion
        #endregion

        #region Debugging

        CoreErrorInfo ExecuteLookupInDebugMode(
            DebugQuerySettings debugQuerySettings, out ConfiguratorQueryResultInfo result);

        /// <summary>
        /// The numeric result and the formula text after substitution come back through out
        /// parameters.
        /// </summary>
        CoreErrorInfo ExecuteFormulaInDebugMode(
            ConfiguratorFormula configuratorFormula,
            ConfiguratorLogicServiceMode logicServiceMode,
            out double result, out string substitutedFormulaText);
        #endregion

        #region Various

        Dictionary<string, string> GetSystemVariablesForConfiguratorLogic(bool isLookupSubstitution);

        ConfiguratorObjectUsageInfos GetConfiguratorObjectUsageInfos(ConfiguratorObjectSearchSettings searchSettings);

        IEnumerable<FullTextSearchInfo> GetFullTextSearchInfos(string text, bool wholeWordOnly);

        CoreErrorInfo CreateAndSaveConfiguratorAttribute(
            ConfiguratorAttributeCreationSettings configuratorAttributeCreationSettings);

        IEnumerable<ConfiguratorTranslationInfo> LoadTranslationInfos(ConfiguratorTranslationSettings configuratorTranslationSettings);

        CoreErrorInfo SaveTranslationInfos(IEnumerable<ConfiguratorTranslationInfo> configuratorTranslationInfos,
            string targetLanguage);

        IEnumerable<ConfiguratorTranslationInfo> LoadTranslationInfosWithSameObjectName(
            ConfiguratorTranslationInfo translationInfo, string targetLanguage);

        /// <summary>
        /// Added and modified values come back as two separate out lists.
        /// </summary>
        void LoadAttributeValueDifferencesFromDefinition(
            Guid attributeDefinitionID, Guid configuratorID,
            out List<ConfiguratorAttributeValueUpdateInfo> definitionAttributesValuesAdded,
            out List<ConfiguratorAttributeValueUpdateInfo> configuratorAttributesValuesModified);

        /// <summary>
        /// Maps one update info to another; the pairing is given by the caller.
        /// </summary>
        CoreErrorInfo ProcessAttributeValueUpdates(
            Dictionary<ConfiguratorAttributeValueUpdateInfo, ConfiguratorAttributeValueUpdateInfo>
                attributeValueUpdateInfoAssignments);
        #endregion

        #endregion

        #endregion

        #region DataCards

        ConfiguratorDataCards LoadProductDataCards(Guid configuratorID, string language);

        CoreErrorInfo SaveProductDataCards(List<ConfiguratorDataCard> configuratorDataCards, string language);

        #endregion

        #region GeneralConfiguratorFunctions

        List<ConfiguratorSpecialExpression> BuildSpecialExpressionList(string expression);

        string BuildSpecialExpressionFromList(List<ConfiguratorSpecialExpression> specialExpressions);

        //This item is only public due to the script "MathematicalFunctionSample"!
        List<string> GetReservedFunctionNames();

        //This method is only for adapting the attribute base for attributes with Double as value type
        NumericAttributeStringValuesCorrectionResult CorrectNumericAttributeStringValuesInCurrentConfigurator();

        IEnumerable<ConfiguratorAttributeInfo> GetActiveConfiguratorAttributes(
            ConfiguratorLogicServiceMode logicServiceMode);

        DebugAttributesInfo GetDebugAttributesInfo();
        #endregion

        #region GUIInfo

        /// <summary>
        /// Loads the used configurator version (fallback to standard configurator if no configurator is assigned to the configuration item)
        /// </summary>
        /// <param name="configurationItemID">the ID of the configuration item (structure item)</param>
        /// <param name="language"></param>
        /// <param name="logicServiceMode">the mode for loading the attributes</param>
        /// <param name="loadConfiguratorMode">How the configurator has to be evaluated.</param>
        /// <param name="skipShowConfiguratorStatusOnClient"></param>
        /// <returns></returns>
        ConfiguratorVersionItem LoadConfiguratorVersionForConfigurationItem(Guid configurationItemID, string language,
               ConfiguratorLogicServiceMode logicServiceMode, LoadConfiguratorMode loadConfiguratorMode = LoadConfiguratorMode.All,
               bool skipShowConfiguratorStatusOnClient = false);

        ConfiguratorInfo LoadConfiguratorVersionForConfigurationItem(
            LoadConfiguratorVersionSettings loadConfiguratorVersionSettings);

        bool RunConfiguratorAttributeLogic(ConfiguratorLogicSettings configuratorLogicSettings,
            out string errorMessage);

        void SetConfiguratorAttributeValue(Guid configuratorAttributeID, string attributeValue,
            ConfiguratorLogicServiceMode logicServiceMode, bool isManuallyInput);

        void SetConfiguratorAttributeValueSource(Guid configuratorAttributeID, int attributeValueSource,
            bool isProposalMode);

        void SetConfiguratorAttributeProperties(ConfiguratorAttributeInfo configuratorAttributeInfo,
            ConfiguratorLogicServiceMode logicServiceMode);

        /// <summary>
        /// Opens an update bracket for the given logic service mode; every call needs a matching
        /// EndUpdateAttributeLogic with the same mode.
        /// </summary>
        void BeginUpdateAttributeLogic(ConfiguratorLogicServiceMode logicServiceMode);

        /// <summary>
        /// Closes the bracket opened by BeginUpdateAttributeLogic; pass the same mode that was used
        /// to open it.
        /// </summary>
        void EndUpdateAttributeLogic(ConfiguratorLogicServiceMode logicServiceMode);

        TreeStructure<LogicTraceInfo> GetLogicTrace(bool isTraceForAttributeLogic, ConfiguratorLogicServiceMode logicServiceMode);

        /// <summary>
        /// skipShowConfiguratorStatusOnClient defaults to false.
        /// </summary>
        Configuration.Configuration RunConfiguratorStructureItemLogic(ConfiguratorLogicServiceMode logicServiceMode, out string errorMessage, bool skipShowConfiguratorStatusOnClient = false);

        /// <summary>
        /// The status comes back through an out parameter.
        /// </summary>
        Configuration.Configuration RunConfigureSubConfigurations(SubConfigurationSettings subConfigurationSettings, out SubConfigurationStatus subConfigurationStatus);

        IEnumerable<StatusReportItemInfo> GetStatusReportItemInfos(bool useSubConfiguration);

        /// <summary>
        /// Returns a nullable int.
        /// </summary>
        int? EvaluateSingleStructureItem(ConfiguratorLogicServiceMode logicServiceMode,
            Guid masterStructureItemID);

        /// <summary>
        /// The target mode is nullable.
        /// </summary>
        CoreErrorInfo SaveGlobalAttributesForCurrentConfigurator(ConfiguratorLogicServiceMode logicServiceMode,
            ConfiguratorLogicServiceMode? targetLogicServiceModeForRefreshingAttributes);

        GUIDefinitions GetGUIDefinitionsForActiveVersion(ConfiguratorLogicServiceMode logicServiceMode);

        ConfiguratorItemInfos GetCurrentConfiguratorItemInfos(ConfiguratorLogicServiceMode logicServiceMode);

        #endregion

        #region LogicService

        IEnumerable<ConfiguratorVersionItemInfo> LoadConfiguratorVersionItemInfos(Guid configuratorID);

        Result<ConfiguratorVersionOpeningInfo> LoadConfiguratorVersionOpeningInfo(Guid configuratorVersionID);

        /// <summary>
        /// The released and the test-mode version infos come back through separate out parameters.
        /// </summary>
        ConfiguratorVersionItemInfo LoadConfiguratorVersionItemInfo(Guid configuratorVersionID,
          out ConfiguratorVersionItemInfo availableReleasedConfiguratorVersionItemInfo,
          out ConfiguratorVersionItemInfo availableTestModeConfiguratorVersionItemInfo);

        void AssignConfiguratorVersionsToAllComponents(bool loadAndRunAttributeLogic);

        bool CheckIfCurrentProposalHasObsoleteConfiguratorVersions(ConfiguratorLogicServiceMode logicServiceMode);

        byte[] LoadHelpTextForConfiguratorAttribute(Guid configuratorAttributeID);

        byte[] LoadHelpTextForConfiguratorAttributeValue(Guid configuratorAttributeValueID);

        IEnumerable<GuiDefinitionInfo> GetActiveGuiDefinitionInfos();

        Result AssignConfiguratorVersionToComponent(ConfigurationItem configurationItem, Guid? configuratorVersionId);
        #endregion

        #region ConstructionKitHeaders/Items
        /// <summary>
        /// masterStructureType is nullable and defaults to null.
        /// </summary>
        Constructionkit.ConstructionKitHeaders LoadConstructionKitHeaders(string language,
            MasterStructureType? masterStructureType = null);

        Constructionkit.ConstructionKitHeaders GetConstructionKitHeadersWithFilter(FilterQuery filter, bool mustCheckCustomRights);

        ConstructionKitHeader LoadConstructionKit(ConstructionKitHeader kitHeader);

        /// <summary>
        /// primaryKeyExclude leaves out one header, such as the one being edited, from the name
        /// check.
        /// </summary>
        bool IsConstructionKitHeaderNameExists(string name, Guid primaryKeyExclude);

        CoreErrorInfo DeleteConstructionKitHeader(Guid masterStructureID);

        CoreErrorInfo SaveConstructionKitHeader(ConstructionKitHeader kitHeader,
            SaveConstructionKitHeaderSettings options);

        OperationResult NewConstructionKitHeader(out ConstructionKitHeader constructionKitHeader);

        CoreErrorInfo SaveConstructionKitItems(IEnumerable<ConstructionKitItem> items);

        ConstructionKitItem NewConstructionKitItem();

        /// <summary>
        /// checkRuleHeader and the modified items list are passed together with the id to delete.
        /// </summary>
        CoreErrorInfo DeleteConstructionKitItem(Guid masterStructureItemID,
            bool checkRuleHeader, IEnumerable<ConstructionKitItem> modifiedItems);

        ConstructionKitHeadersResponse CopyConstructionKit(Guid copyFromMasterStructureID,
            string newName, int newTypeOfMasterStructure,
            Guid newRootInternalElementID);

        ProductInfos LoadProductInfos();

        CoreErrorInfo CopyElementRules(ConstructionKitCopyElementRulesSettings constructionKitCopyElementRulesSettings);

        void InitializeInsertedConstructionKitItems(ConstructionKitInitializeInsertedItemsSettings constructionKitInitializeInsertedItemsSettings);

        bool SetCombinationMatrixValue(TreeStructureItem<ConstructionKitItem> item, TreeStructureItem<ConstructionKitItem> dependentItem, CombinationMatrixConstraintValue value);

        bool FillCombinationMatrixValues(TreeStructureItem<ConstructionKitItem> item, TreeStructureItem<ConstructionKitItem> dependentItem, CombinationMatrixConstraintValue value);

        #endregion

        #region ExchangeRateService
        ExchangeRates GetPeriodOfValidityList();

        /// <summary>
        /// Both date bounds are nullable.
        /// </summary>
        ExchangeRates GetExchangeRates(string SourceCurrency, DateTime? DateFrom, DateTime? DateTo);

        ExchangeRateItem NewExchangeRateRange(string SourceCurrency);

        CoreErrorInfo SaveExchangeRateRange(IList<ExchangeRateItem> ranges);

        /// <summary>
        /// Returns null when no rate value is returned.
        /// </summary>
        double? GetExchangeRateValue(string sourceCurrency, string targetCurrency, DateTime? referenceDate);

        CoreErrorInfo AddCopyRangeAll(string mode);

        OperationResult ImportExchangeRates(ImportExchangeRatesArgs args);
        #endregion

        #region CustomDefinitionService
        /// <summary>
        /// updateTableTypeInCache defaults to false.
        /// </summary>
        CustomDefinitionInfos GetCustomDefinitionsInfos(CustomDefinitionTableType tableType, bool updateTableTypeInCache = false);

        BaseCustomDefinitionInfo NewCustomDefinitionsInfos(CustomDefinitionTableType tableType);

        CoreErrorInfo SaveCustomDefinitionsInfos(IList<BaseCustomDefinitionInfo> items);

        bool CustomDefinitionValueExists(Guid id, CustomDefinitionTableType tableType);

        CustomDefinitionValueInfos GetCustomDefinitionValuesInfos(CustomDefinitionTableType tableType, Guid id, string language);

        CoreErrorInfo SaveCustomDefinitionValueInfos(BaseCustomDefinitionValueInfo item);

        IComponentCustomValues GetComponentCustomValues(ConfigurationItem configurationItem);

        bool CustomDefinitionExists(CustomDefinitionTableType tableType);
        #endregion

        #region CustomLocalisation

        CustomLocalisationInfos GetAllLocalisations(string language);
        CustomLocalisationInfos GetPluginLocalisations(string language);
        Task<List<string>> GetPluginLocalisationPrefixes();
        CustomLocalisationInfos GetLocalisation(string termId);
        CustomLocalisationInfos SetLocalisation(CustomLocalisationInfo customLocalisationInfo);
        CustomLocalisationInfos SetPluginLocalisation(CustomLocalisationInfo info);
        Task<Result>            DeletePluginLocalisations(DeletePluginLocalisationArgs args);
        Task<Result>            DeletePluginLocalisationTerm(CustomLocalisationInfo customLocalisationInfo);
        Task<Result>            ImportPluginLocalisations(ImportPluginLocaltisationsArgs arg);
        Task<Result<string>>    ExportPluginLocaltisations(ExportPluginLocaltisationsArgs arg);

        #endregion

        #region CustomTableService
        Tables GetCustomTables(string filter);

        Columns GetCustomTableColumns(string tableName);

        Indexes GetCustomTableIndexes(string tableName);

        /// <summary>
        /// The result is handed back through the out DataTable; CoreErrorInfo carries any failure.
        /// </summary>
        CoreErrorInfo ExecuteCustomTableQuery(TableQuery query, out DataTable dataTable);

        /// <summary>
        /// When purgeTableBeforeSave is true, the table content is purged before the data is
        /// written.
        /// </summary>
        CoreErrorInfo SaveCustomTableResultData(ResultData data, bool purgeTableBeforeSave);

        CoreErrorInfo SaveCustomTableDesign(Table table);

        CoreErrorInfo DeleteCustomTables(IList<string> tableNames);

        /// <summary>
        /// clientCommunication is passed by the caller; the result table comes back through the out
        /// parameter and errors through CoreErrorInfo.
        /// </summary>
        CoreErrorInfo ExecuteCustomSqlQuery(SqlQuery query, out DataTable dataTable, bool clientCommunication);

        string GetTableQuerySql(TableQuery query);
        #endregion

        #region CustomViewRightsService
        Result<CustomTableRightInfos> GetCustomTableRights(Guid customTableID);

        Result<CustomTableRightInfos> GetCustomTableRightsForUser(Guid userId);

        /// <summary>
        /// customTableIdForEntriesToRemove is nullable and defaults to null.
        /// </summary>
        Result SaveCustomTableRights(CustomTableRightInfos customTableRightInfos, Guid? customTableIdForEntriesToRemove = null);

        Result<CustomTableInfos> LoadCustomTables();

        Result<CustomTableInfo> CreateCustomTable(string tableName, bool setIsDynamicEntityRelevant);

        Result SaveCustomTableInfo(CustomTableInfo customTableInfo);

        Result<TablesWithCustomInfos> GetTablesWithCustomInfos(string filter);
        #endregion

        #region CustomTools
        /// <summary>
        /// forceReload defaults to false, so cached infos may be returned.
        /// </summary>
        TreeStructure<CustomToolInfo> GetCustomToolInfos(bool forceReload = false);

        TreeStructureItem<CustomToolInfo> CreateCustomTool(Guid parentCustomToolId, ProgramId programId, ToolType tooltype, string description);

        CoreErrorInfo DeleteCustomTool(Guid customToolId);

        CoreErrorInfo SaveCustomTool(CustomToolInfo customToolInfo);

        CustomToolsDictionary GetCustomToolDictionary(Guid customToolId);

        CustomToolRights GetCustomToolRights();

        CustomToolsDictionary GetCustomToolsDictionary();

        void UpdateCustomTools(List<CustomToolInfo> customToolInfos);
        #endregion

        #region Guid Service

        Guid GetNewGuid();

        /// <summary>
        /// number sets how many Guids the returned list holds.
        /// </summary>
        IList<Guid> GetNewGuids(int number);

        #endregion

        #region LockService

        /// <summary>
        /// forceUnlock defaults to false, so a plain call does not force the unlock.
        /// </summary>
        CoreErrorInfo UnlockSection(LockSectionType lockSectionType, Guid lockDataID, bool forceUnlock = false);

        CoreErrorInfo LockSection(LockSectionType lockSectionType, Guid lockDataID);

        CoreErrorInfo IsLockSection(LockSectionType lockSectionType, Guid lockDataID);

        /// <summary>
        /// force defaults to false, as in UnlockSection.
        /// </summary>
        CoreErrorInfo DeleteLockSectionEntry(LockSectionType lockSectionType, Guid lockDataID, bool force = false);

        /// <summary>
        /// Returns null when no user id is returned for the section.
        /// </summary>
        Guid? LockSectionUser(LockSectionType lockSectionType, Guid lockDataID);

        /// <summary>
        /// Process id and host name come back through out parameters; the process id is nullable.
        /// </summary>
        bool GetLockSectionDetails(LockSectionType lockSectionType, Guid lockDataId, out int? processId, out string hostName);

        /// <summary>
        /// Returns a dictionary keyed by Guid with Guid values, loaded for one section type.
        /// </summary>
        Dictionary<Guid, Guid> LoadLocksBySectionType(LockSectionType lockSectionType);
        #endregion

        #region VersionService
        /// <summary>
        /// Both version strings come back through out parameters; SetHighestUsedVersion takes the
        /// same pair.
        /// </summary>
        void GetHighestUsedVersion(out string currentVersion, out string minimalVersion);

        void SetHighestUsedVersion(string currentVersion, string minimalVersion);
        #endregion

        #region LocalisationService
        CoreErrorInfo ImportLanguageTableFromFileDirectory();

        CoreErrorInfo ImportLanguageTableFromEsp();
        #endregion

        #region MaintenanceUtilities
        string GetEncryptedConnectionString();

        /// <summary>
        /// Loads the database table informations.
        /// </summary>
        /// <remarks>
        /// Note: this method was made for statistical reasons of Dynamics 365 for Sales and is currently obsolete.
        /// </remarks>
        /// <returns></returns>
        IEnumerable<DatabaseTableInfo> LoadDatabaseTableInformations();

        /// <summary>
        /// Loads the index fragmentation informations.
        /// </summary>
        /// <remarks>
        /// Note: this method was made for statistical reasons of Dynamics 365 for Sales and is currently obsolete.
        /// </remarks>
        /// <returns></returns>
        IEnumerable<IndexFragmentationInfo> LoadIndexFragmentationInformations();

        IEnumerable<KeyValuePair<Guid, Guid>> CheckCorruptProposals(Guid userId);

        /// <summary>
        /// Takes an explicit user id instead of reading the current user.
        /// </summary>
        CoreErrorInfo UnLockAllSectionsForCurrentUser(string additionalData, Guid currentUser);
        #endregion

        #region DictionaryCreation
        ElementClassDictionaryEntry NewElementClassDictionaryEntry(Guid internalClassificationID);

        AttributeDictionaryEntry NewAttributeDictionaryEntry(Guid localAttributeID);

        ElementDictionaryEntry NewElementDictionaryEntry(Guid internalElementID);

        AttributeRangeValueDictionaryEntry NewAttributeRangeValueDictionaryEntry(Guid attributeRangeValueID);

        DataGroupDictionaryEntry NewDataGroupDictionaryEntry(Guid dataGroupID);
        #endregion

        #region DocumentGeneratorBaseArguments

        #region DocuSubstituteFields
        IDictionary<string, string> GetDocuSubstituteFields();
        #endregion

        #region RepetitionAreaFields
        IDictionary<string, string> GetRepetitionAreaFields();
        #endregion

        #region AttributeGroup
        IEnumerable<string> GetAttributGroupList(string language);
        #endregion

        #region AttributeName
        IDictionary<string, AttributeInfo> GetGlobalAttributList(string language);
        #endregion

        #region AttributeRange
        string GetStringAttributeRangeFromAttribute(string configuratorName, string attributeName);

        GlobalAttributes GetListOfGlobalAttributes(List<Guid> componentIDList);
        #endregion

        #region Longtext
        /// <summary>
        /// Substitute the Longtext.
        /// </summary>
        /// <param name="client"></param>
        /// <param name="proposal">you need the proposal for the configurator attributes or for the culture for the format almost. if you store it you need it for saving the longtext </param>
        /// <param name="configItem">Config item you need for substitution </param>
        /// <param name="longtext">longttext you need do apply the substitution on</param>
        /// <param name="language">you need the language for do the field lookup </param>
        /// <param name="culture">you need the culture for to find the correct comma in different countries</param>
        /// <param name="sysCodes">you need the sysCodes for to find the DB field or substitue it</param>
        /// <param name="keepControlChars">flag if block begin and block end should be kept in longttext.</param>
        /// <returns>the complete longttext</returns>
        byte[] SubstituteLongtext(IClientCommunicationService client, Proposal proposal, TreeStructureItem<ConfigurationItem> configItem, byte[] longtext, string language, string culture, SysCodes sysCodes, bool keepControlChars = true);
        #endregion

        #region LocalAttribute
        IDictionary<string, AttributeInfo> GetLocalAttributList(string language);
        #endregion

        #region TextPropertiesFieldName
        IDictionary<string, string> GetDocuAttributeProperties();
        #endregion

        #region AggregationFieldsName
        IDictionary<string, string> GetDocuQueryConditionFields();
        #endregion

        #region Set
        IEnumerable<DocumentSetTreeListHelperClass> GetDGTemplateHeaders(string Language, Guid CompanyID, int BusinessField);

        IEnumerable<DocumentSetTreeListHelperClass> GetAllDGTemplateHeaders(string Language);

        IEnumerable<DocumentSetTreeListHelperClass> GetAllDgTemplateHeadersInAllLanguagesWithoutLockedDocumentTemplate();

        IEnumerable<DocumentSetTreeListHelperClass> LoadTemplateSetAsDocumentSetTreeListHelperClass(
            Guid templateSetHeaderID);
        #endregion
        #endregion

        #region DocumentService
        TextModuleInfo GetDocumentTemplates(string Language);

        TextModuleInfo GetAllDocumentTemplates();

        ProposalDocumentsInfo GetProposalDocumentsInfo(Guid internalProposalID, string Language, bool withExternal);

        ProposalDocumentsTree GetProposalDocumentsInfoTree(Guid internalProposalID, string language, bool withExternal);

        ProposalDocumentsTree GetProposalDocumentsFolderInfoTree(Guid internalProposalID, string language);

        void SaveProposalDocumentsInfoTree(ProposalDocumentsTree proposalDocumentsTree);

        void SaveProjectDocumentsInfoTree(ProjectDocumentsTree projectDocumentsTree);

        ProjectDocumentsTree GetProjectDocumentsInfoTree(Guid internalProjectID, string language);

        ProposalDocument GetProposalDocument(Guid proposalTextID);

        ProjectDocuments GetProjectDocuments(Guid internalProjectID, string language);

        ProjectDocument GetProjectDocument(Guid projectTextID);

        bool DeleteProposalDocument(ProposalDocument proposalDocument);

        bool DeleteProjectDocument(ProjectDocument projectDocument);

        ProposalDocument SaveProposalDocument(ProposalDocument proposalDocument);

        bool SaveRepetitionAreaDocument(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage);

        byte[] LoadDocumentTemplate(Guid textModuleID, string Language);

        TextModulItem GetTextModulItem(Guid textModulID);

        bool SaveTextModuleItem(TextModulItem textModulItem, out string errorMessage);

        bool DeleteTextModuleItem(TextModulItemInfo textModulItem, out string errorMessage);

        bool DeleteRepetitionAreaItem(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage);

        /// <summary>
        /// textRepetitionAreaItem is passed by ref, so the method may replace the caller's
        /// instance.
        /// </summary>
        string LoadRepetitionAreaTemplate(string repAreaDescription, ref TextRepetitionAreaItem textRepetitionAreaItem);

        TextRepetitionAreas LoadAllRepetitionAreaTemplates();

        /// <summary>
        /// The error text comes back through errorMessage. previewConfigItem and
        /// documentBinaryStreamType are passed with the template item.
        /// </summary>
        byte[] GenerateServerDocument(DocumentSetTreeListHelperClass templateSetItem, string textModulItemDescription,
           Guid textModulItemTextModuleID, string firstLanguage, string secondLanguage,
           int ofDetailShowDocmentGeneratorMessages, string cultureProfile, out string errorMessage,
           ConfigurationItem previewConfigItem, int documentBinaryStreamType);

        /// <summary>
        /// The error text comes back through errorMessage, alongside the returned result class.
        /// </summary>
        DocumentGeneratingResultClass GenerateServerSetDocument(DocumentSetTreeListHelperClass templateSetItem,
           string firstLanguage, string secondLanguage, int ofDetailShowDocmentGeneratorMessages,
           string cultureSetProfile, out string errorMessage, int documentBinaryStreamType,
           DocumentGeneratorTaskControlData documentGeneratorTaskControlData);

        IEnumerable<DocumentQueryConditionsClass> SolveRepetitionAreaQueryConditions(string queryCondition, out string errorMessage);

        ElementDocuments GetReferenceElementDocumentsForOneLanguage(ConfigurationItem configItem, string firstLanguage);

        byte[] GetByteArrayFromReferenceLongText(ConfigurationItem configItem, string textLanguage, int textElementType);

        void ApplyAllTrackedChanges(Guid internalProposalID);

        ComponentDocuments GetComponentDocumentsForOneLanguage(ConfigurationItem configItem, string firstLanguage);

        ElementDocuments GetElementDocumentsForOneLanguage(Element element, string firstLanguage);

        bool SaveCurrentComponentDocument(ComponentDocument componentDocument);

        bool SaveCurrentElementDocument(ElementDocumentItem elementDocumentItem);

        ComponentDocument GetComponentDocument(Guid componentID, int textElementType, string firstLanguage);

        ElementDocumentItem GetElementDocument(Guid componentID, int textElementType, string firstLanguage);

        bool DeleteComponentDocument(ComponentDocument componentDocument);

        bool DeleteElementDocument(ElementDocumentItem elementDocumentItem);

        byte[] GetProposalDocumentAsPDF(Guid KONFIG_TEXTBELEG_ID);

        CoreErrorInfo SaveTemplateSetMatrix(DataTable matrix, Guid setId);

        ProjectDocument SaveProjectDocument(ProjectDocument projectDocument);

        DocumentInfo GetDocument(GetDocumentParameters getDocumentParameters);

        Guid AddOrUpdateDocument(DocumentInfo documentInfo);
        #endregion

        #region PlayAndRecordLongTexts

        TemplateSetHeaders GetTemplateSetHeader();

        TextModule GetTextModule();

        TextModule LoadNormalDot();

        bool SetLongTextInfo(LongtextInformationParameterClass longtextInformationParameterClass);

        #endregion

        #region Queries
        Guid? SetOrCreateStandardFolder(Guid proposalID, string language, Guid currentUserID);
        #endregion

        #region Repetition
        /// <summary>
        /// appendixTrackNumber is passed together with the proposal id.
        /// </summary>
        Dictionary<Guid, Enum> SearchForNewElementsAndChangedQuantity(Guid internalProposalID, int appendixTrackNumber);
        #endregion

        #region ServerEvents
        void FireOnDocumentGenerated(ProposalDocument proposalDocument, DocumentGeneratorTaskControlData documentGeneratorTaskControlData);
        #endregion

        #region MergeProposalDocuments
        /// <summary>
        /// Merges (concatenates) two or more proposal documents.
        /// </summary>
        /// <param name="args">Argument specifying what documents to merge and how. NOTE: If you use the "EveryDocument" 
        /// ommode, the returned Result will have a List with MergeDocumentsResult with a document for every set within the proposal.</param>
        /// <returns></returns>
        Result<MergeProposalDocumentsResult> MergeProposalDocuments(MergeProposalDocumentsArgs args);

        #endregion

        #region ElementClassesService
        /// <summary>
        /// loadAttributeDefinitions defaults to false.
        /// </summary>
        ElementClasses LoadElementClasses(bool loadAttributeDefinitions = false);

        CoreErrorInfo SaveElementClasses(ElementClasses classItems,
            IList<AttributeDefinitionItem> attrItems);

        CoreErrorInfo SaveElementClassItem(ElementClassItem elementClassItem);

        /// <summary>
        /// Uses the ElementClasses DeleteByPrimaryKeySettings, not the AddressData type of the same
        /// name.
        /// </summary>
        CoreErrorInfo DeleteElementClass(Guid internalClassificationID, Server.DataAccess.Core.ElementClasses.DeleteByPrimaryKeySettings settings);

        OperationResult NewElementClassItem(out ElementClassItem elementClassItem);

        CoreErrorInfo SaveElementClassItems(IEnumerable<ElementClassItem> items);

        ElementClassItemResponse CopyElementClassItem(Guid copyFromClassificationID,
            string description, string language);

        /// <summary>
        /// language defaults to null.
        /// </summary>
        IList<ElementClassItemInUse> GetElementClassesInUse(
            Guid internalClassificationID,
            string language = null);
        #endregion

        #region Elements
        Elements GetElements();
        Elements GetElementsHeaders();

        Elements GetFreeElements();

        ElementDocuments GetElementDocuments(Guid elementID, string language);

        ElementsResponse GetElementsWithFilter(FilterQuery filterElement, NavigationSource? context);

        CrossReferenceInfo GetCrossReferenceInfo(Guid elementID);

        ListOfUnusedInfo GetUnusedInfoAll(string language);

        ListOfUnusedInfo GetUnusedInfoFiltered(FilterQuery filterElement, string language);

        Element NewElement();

        SaveElementResponse SaveElement(Element element);

        bool ElementIDExists(string elementID);

        ElementDocuments LazyLoadElementDocuments(Guid elementID, string language);

        byte[] GetElementDocumentFileData(Guid? stammTextID);

        /// <summary>
        /// Marked Obsolete; the overload that also takes languageList is declared below.
        /// </summary>
        [Obsolete]
        ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoAll(string language);

        /// <summary>
        /// Marked Obsolete; the overload with languageList is declared below.
        /// </summary>
        [Obsolete]
        ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoFiltered(FilterQuery filterElement,
            string language);

        /// <summary>
        /// Request the list of elements without specific wanted language descriptions.
        /// </summary>
        /// <param name="language">The language for which should be queried whether it lacks a description. If the description exists in another language than this one, the element qualifys! In most cases this was the current UI language.</param>
        /// <param name="languageList">The languages of which always a element with minimum one filled description will be seen as filled.
        /// In LEEGOO those are languages in <see cref="SysSettingMultiLanguage"/>.</param>
        /// <returns></returns>
        ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoAll(string language, IList<string> languageList);

        /// <summary>
        /// Request the list of elements without specific wanted language descriptions with an optional filter.
        /// </summary>
        /// <param name="filterElement">An optional filter the elements by the operators in <see cref="System.Linq.Dynamic.DynamicQueryable"/>.</param>
        /// <param name="language">The language for which should be queried whether it lacks a description. If the description exists in another language than this one, the element qualifys! In most cases this was the current UI language.</param>
        /// <param name="languageList">The languages of which always a element with minimum one filled description will be seen as filled.
        /// In LEEGOO those are languages in <see cref="SysSettingMultiLanguage"/>.</param>
        /// <returns></returns>
        ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoFiltered(FilterQuery filterElement, string language, IList<string> languageList);

        IList<string> GetViewNamesOfElement(Guid userID);

        StammCalculationData GetElementCalculationData(Guid internalElementID);

        IList<ViewColumnDefinition> GetElementCalculationColumnDefinitions(string viewName,
            string language, Guid userID);

        CoreErrorInfo SaveElementCalculationData(IList<StammCalculationDataItem> items);

        /// <summary>
        /// useIntervalLogic defaults to true, as in InsertElementCalculationData and
        /// CopyElementCalculationData.
        /// </summary>
        CoreErrorInfo DeleteElementCalculationData(Guid elementCalculationDataID, bool useIntervalLogic = true);

        CoreErrorInfo InsertElementCalculationData(StammCalculationDataItem item, bool useIntervalLogic = true);

        CopyStammCalculationDataItemResponse CopyElementCalculationData(StammCalculationDataItem item, bool useIntervalLogic = true);

        /// <summary>
        /// Get attribute specific infomation, e.g. Customer or proposal related attribute values
        /// </summary>
        /// <param name="elementID">Must be specified.</param>
        /// <param name="language"></param>
        /// <returns></returns>
        ElementAttributeValues GetElementAttributeValues(Guid elementID, string language);

        CoreErrorInfo SwitchLocalAttributeValue(bool active, Guid internalElementID,
            Guid internalAttributeID);

        /// <summary>
        /// Saves the local attribute value.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        SaveElementAttributeValueResponse SaveLocalAttributeValue(ElementAttributeValue item);

        ElementsResponse CopyElement(Guid copyFromInternalElementID, CopyElementSettings copySettings);

        /// <summary>
        /// Provide/Simulate the firing of the "OnCreateNewElement(NewProductArguments newElementArgs)"
        /// program event.
        /// </summary>
        /// <param name="newElement">Must be specified. It also is the new element that will be changed.</param>
        /// <param name="sourceElement">Must be allowed to be null. It specifies the element which
        /// should be used to initialize newElement. In the copy action the source element
        /// could be the item to copy or in the create new item it could be the parent element.</param>
        /// <returns></returns>
        OperationResult FireOnCreateNewElement(Element newElement, Element sourceElement = null);

        /// <summary>
        /// Loads the compressed general informations.
        /// </summary>
        /// <returns></returns>
        ElementDictionaryEntries LoadBaseDataDictionary(Guid internalElementId);
        IList<ElementInfo> GetElementInfosWithFilter(FilterQuery filter);

        Element GetParentElement(Guid parentInternalElementID);

        /// <summary>
        /// Gets the element prices.
        /// </summary>
        /// <param name="elementPriceInfos">List of ElementPriceInfoItem.</param>
        /// <param name="referenceDate">The reference date.</param>
        void GetElementPrices(ElementPriceInfoItems elementPriceInfos,
            DateTime referenceDate);

        CoreErrorInfo SaveElementExternalDocument(ElementExternalDocument elementExternalDocument);

        /// <summary>
        /// This is a copy of SaveElementExternalDocument, but we can save a list of external elements
        /// faster than a single one.
        /// </summary>
        /// <param name="elementExternalDocuments">This list can be null or empty
        /// and nothing is saved. If an external element in the list gets saved it calls
        /// external element lifecycle program events.</param>
        /// <returns></returns>
        CoreErrorInfo SaveElementExternalDocuments(IList<ElementExternalDocument> elementExternalDocuments);

        IEnumerable<ElementExternalDocument> LoadElementExternalDocuments(Guid internalElementID);

        ImageContainer LoadElementProductImage(Guid internalElementID);

        Guid? LoadInternalElementIDForElementID(string elementID);

        /// <summary>
        /// Clears all locks for the given user id on all elements.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        CoreErrorInfo ClearAllLocksForUser(Guid userId, ClientDetails currentClientDetails);

        Element LoadByElementID(string elementID);

        StammCalculationDataItem CreateElementCalculationData(CreateElementCalculationDataParameters createElementCalculationDataParameters);

        CoreErrorInfo DeleteElements(IList<Guid> internalElementIDs);

        /// <summary>
        /// The user holding the lock comes back through lockedByUserID, which is nullable.
        /// </summary>
        CoreErrorInfo SetLockOnElement(Guid internalElementID, LockingMode lockingMode, ClientDetails currentClientDetails, out Guid? lockedByUserID);

        ElementDocuments GetAllElementDocuments();
        #endregion

        #region IElementAndProposalPropertyAccessService
        IEnumerable<string> GetAoSelectValues(Proposal proposal, TreeStructureItem<ConfigurationItem> configurationItem);
        #endregion

        #region FavoritesService
        FavoritesInfo GetFavorites(Guid userId);

        ProjectFavoriteInfo AddFavoriteProject(Guid internalProjectId);

        void RemoveFavoriteProject(Guid internalProjectId);

        ProposalFavoriteInfo AddFavoriteProposal(Guid internalProposalId);

        void RemoveFavoriteProposal(Guid internalProposalId);
        #endregion

        #region GlobalAttributeService
        /// <summary>
        /// Gets the global attribute for all configuration items of the current configuration.
        /// </summary>
        /// <param name="globalAttributeNames">Must not be null. Could be empty.</param>
        /// <param name="language">Must not be null. Could be empty (if you like).</param>
        /// <returns>It is a dictionary of configuration items with lists of global attributes.
        /// The keys are the internal configuration ids.</returns>
        Dictionary<Guid, IList<GlobalAttribute>> GetGlobalAttributeForAllConfigurationItems(
            List<string> globalAttributeNames, string language);

        GlobalAttributes LoadGlobalAttributes(ConfigurationItem configurationItem);

        GlobalAttributes LoadAllGlobalAttributes();

        CoreErrorInfo SaveGlobalAttributes(IList<GlobalAttribute> globalAttributes);

        List<ContainerProductInfo> LoadProductInfosWithGlobalAttributes(Guid internalProposalId,
            List<Guid> internalElementIDs);
        #endregion

        #region ImageService

        ImageContainer GetImage(Guid imageId);

        ImageContainer GetCompressedImage(Guid imageId);

        /// <summary>
        /// The size is a System.Drawing.Size.
        /// </summary>
        ImageContainer GetImageThumbnail(Guid imageId, Size size);

        List<ImageInfo> GetImageInfos();

        /// <summary>
        /// On failure the error comes back through errorMessage as a TermIdParameterInfo; the
        /// return is the new image id.
        /// </summary>
        Guid ImportImageToInventory(ImageContainer newImage, out TermIdParameterInfo errorMessage);

        ImageContainer GetImageContainer(Guid ImageId);

        bool DeleteImageFromInventory(Guid imageId, out TermIdParameterInfo errorMessage);

        /// <summary>
        /// angle is passed as an int number of degrees, and the rotated container is returned.
        /// </summary>
        ImageContainer RotateImage(Guid imageId, int angle, out TermIdParameterInfo errorMessage);

        bool SetImageDescription(Guid imageId, string newDescription, out TermIdParameterInfo errorMessage);

        bool SetImageCategory(List<Guid> imageIds, Guid category, out TermIdParameterInfo errorMessage);

        /// <summary>
        /// Returns the ids of images whose hash code equals the given string.
        /// </summary>
        List<Guid> GetImageIdsWithHashCode(string hashCode);

        List<ImageInfo> GetImageInfos(string description);

        ImageInfo GetImageInfo(Guid imageID);
        #endregion

        #region ImportExportService

        OperationResult ExportDatabase(ExportDatabaseParameters parameter);

        Task<Result<ImportProposalReturnParameter>> ImportProposalsAsync(ImportProposalParameters parameters);

        Task<Result<CheckIfProposalsExistReturnParameters>> CheckIfProposalsExist(CheckIfProposalsExistParameters existParameters);

        Task<Result<byte[]>> GetKeyForArchive();

        Task<Result<ExportResult>> ExportProposalAsync(ExportProposalParameters parameters);
        #endregion

        #region CustomisationService

        byte[] ExportCustomisationTexts(out ExportCustomisationReturnParameter returnParameter);

        ImportCustomisationReturnParameter ImportCustomisationTexts(byte[] importFile);

        OperationResult ExportSelectedScript(ExportScriptsParameter scriptsParameter,
            out ExportScriptsReturnParameter scriptReturnParameter);

        OperationResult BulkExportScripts(BulkExportScriptsParameter scriptsParameter,
           out BulkExportScriptsReturnParameter scriptsReturnParameter);

        OperationResult BulkImportScripts(BulkImportScriptsParameter scriptsParameter,
            out BulkImportScriptsReturnParameter scriptsReturnParameter);

        OperationResult ParseBulkImportScripts(ParseBulkImportScriptsParameter scriptsParameter,
            out ParseBulkImportScriptsReturnParameter scriptsReturnParameter);

        OperationResult PhaseScriptExportFile(PhaseScriptExportFileParameter phaseScriptExportFileParameter,
            out PhaseScriptExportFileReturnParameter phaseScriptExportFileReturnParameter);

        OperationResult ImportScripts(ImportScriptsParameter importScriptsParameter,
            out ImportScriptsReturnParameter importScriptsReturnParameter);

        ConfiguratorMaintenanceImportInfo ImportConfiguratorMaintenanceDataFromFile(byte[] fileData);

        ConfiguratorMaintenanceImportInfo ExportConfiguratorTranslations(ConfiguratorTranslationSettings configuratorTranslationSettings);

        ConfiguratorMaintenanceImportInfo ImportConfiguratorTranslations(byte[] fileData);

        LanguageCustomTableHeaderItem GetLanguageCustomTableHeader(string termID);

        LanguageCustomTableHeaderItem NewLanguageCustomTableHeader();

        LanguageCustomTableEntry GetLanguageCustomTableEntry(string termID, string language);

        LanguageCustomTableEntry NewLanguageCustomTableEntry(Guid headerID);

        CoreErrorInfo SaveLanguageCustomTableHeaderItem(LanguageCustomTableHeaderItem item);
        #endregion

        #region LBUserInfoService

        LBUsers LoadLBUsers();

        LBUsergroups GetUserGroups();

        LBUsergroup NewLBUserGroup();

        CoreErrorInfo SaveLBUserGroup(LBUsergroup item);

        CoreErrorInfo DeleteLBUserGroup(Guid groupID);

        CoreErrorInfo SaveLBUser(LBUser item);

        /// <summary>
        /// Loads out the lb user data again. If it was changed nothing that maybe was rollbacked.
        /// </summary>
        /// <param name="lbUser"></param>
        /// <returns></returns>
        CoreErrorInfo ReloadLbUser(LBUser lbUser);

        LBUserInfos LoadAllLBUserInfos();

        Dictionary<Guid, string> LoadAllUserIdsWithFullNames();

        PersonItem GetPersonOfCurrentLBUser();

        void SetDefaultUserSettings(
            Guid? userID, string specifiedView, out string errorMessage);

        List<Guid> GetMembersOfOwnUsergroups(Guid currentUserID);

        List<Guid> GetUserAssignedGroups(Guid currentUserID);

        CoreErrorInfo SetProfileForCurrentUser(string profileName);

        CoreErrorInfo SetLoginLanguageForCurrentUser(string loginLanguage);

        MailSenderConfiguration GetMailSenderConfigurationFromUser(LBUser lbUser);

        CoreErrorInfo SaveMailSenderConfigurationForUser(LBUser lbUser, MailSenderConfiguration mailSenderConfiguration);

        Result<GetActiveUserInfosResult> GetActiveUserInfos(GetActiveUserInfosParameter parameter);

        Result<List<SystemUserRoleParameter>> LoadSystemUserRoles();

        Result SaveSystemUserRole(SystemUserRoleParameter systemUserRoleParameter);

        Result CheckUsageOfUserAccessRole(int? userAccessRole);
        #endregion

        #region LocalAttributesForConfigurationService
        List<LocalAttributeInfo> GetLocalAttributes(Guid componentId, Guid internalElementId, string language);

        Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributeForAllConfigurationItems(
            List<string> localAttributeNames, Guid internalProposalId, string language);

        Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributesForConfigurationItemBranch(ConfigurationItem configurationItem,
            List<string> localAttributeNames);

        Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributesForConfigurationItems(
            List<ConfigurationItem> configurationItems, List<string> localAttributeNames);

        CoreErrorInfo SetLocalAttribute(Guid componentId, LocalAttributeInfo localAttributeInfo);

        void SetLocalAttributes(
            Dictionary<Guid, IList<LocalAttributeInfo>> localAttributeInfos);
        #endregion

        #region MaterialService
        /// <summary>
        /// Returns a list of Material items that are associated with the specified ElementID.
        /// </summary>
        /// <param name="internalElementID"></param>
        /// <returns></returns>
        [Obsolete("Use LoadElementMaterialItemInfos(Guid internalElementID) instead")]
        IEnumerable<MaterialItemInfo> LoadElementMaterialItemInfos(Guid internalElementID);

        Result<List<MaterialItemInfo>> LoadMaterialItemInfosForElementCalculationData(Guid elementCalculationDataID);

        /// <summary>
        /// Saves all modified, added and deleted MaterialItems that are associated with the specified ElementID.
        /// </summary>
        /// <param name="internalElementID"></param>
        /// <param name="materialItemInfos"></param>
        /// <returns></returns>
        [Obsolete("Use SaveMaterialItemInfosForElementCalculationData instead")]
        CoreErrorInfo SaveElementMaterialItemInfos(Guid internalElementID, List<MaterialItemInfo> materialItemInfos);
        Result SaveMaterialItemInfosForElementCalculationData(Guid elementCalculationDataID, List<MaterialItemInfo> materialItemInfos);

        /// <summary>
        /// Return true if at least one Material item exists that is associated with the specified ElementID. 
        /// </summary>
        /// <param name="internalElementID"></param>
        /// <returns></returns>
        Result<bool>  HasElementAnyMaterialList(Guid internalElementID);

        /// <summary>
        /// Applies a materialList to a calculationData
        /// <br />
        /// This means that it copies all materialList entries of a specific element to the corresponding calculationData
        /// or deletes superfluous entries of the calculationData, that are currently missing in the materialData
        /// </summary>
        /// <param name="applyMaterialListSettings"></param>
        /// <returns></returns>
        Result ApplyMaterialListToCalculationData(ApplyMaterialListSettings applyMaterialListSettings);

        Result<List<MaterialItemInfo>> LoadComponentMaterialItemInfos(Guid componentID);

        CoreErrorInfo SaveComponentMaterialItemInfos(Guid componentID, List<MaterialItemInfo> materialItemInfos);
        #endregion

        #region ProgramEventsService

        OperationResult InvokeEvent(InvokeEventParameter eventParameter, out InvokeEventReturnParameter eventResult);

        OperationResult GetEvents(GetEventsParameter eventsParameter, out GetEventsReturnParameter eventsReturnParameter);

        OperationResult RemoveEvents(RemoveEventsParameter removeEventsParameter, out RemoveEventsReturnParameter removeEventsReturnParameter);

        OperationResult CleanupEvents(CleanupEventsParameter cleanupEventsParameter,
           out CleanupEventsReturnParameter
        cleanupEventsReturnParameter);

        #endregion

        #region MailSenderService
        /// <summary>
        /// Sends an email (synchron).
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        Result<SendEmailResult> SendEmail(SendEmailArgs args);

        /// <summary>
        /// Sends an email (asynchron).
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        Task<Result<SendEmailResult>> SendEmailAsync(SendEmailArgs args);

        #endregion

        #region PriceListManager
        List<PriceListItemInfo> LoadPriceList(string language,
            TreeStructureItem<ConfigurationItem> configurationItem);

        /// <summary>
        /// Unlike LoadPriceList, this also takes source configuration ids and credentials for a
        /// local trip database.
        /// </summary>
        TreeStructure<PriceListItemInfo> LoadPriceListTreeStructure(string language,
            TreeStructureItem<ConfigurationItem> configurationItem,
            List<Guid> sourceConfigurationIds,
            SqlCredentials credentialsToLocalTripDb);

        /// <summary>
        /// Like UndoCurrentPriceList, this returns the resulting price list so the caller can
        /// redisplay it.
        /// </summary>
        List<PriceListItemInfo> ResetCurrentPriceList();

        /// <summary>
        /// resetProgramEventFlag defaults to true, so a plain call resets the flag. Pass false to
        /// keep it.
        /// </summary>
        List<PriceListItemInfo> UndoCurrentPriceList(bool resetProgramEventFlag = true);

        /// <summary>
        /// Returns one inner dictionary per component id, mapping field names to nullable decimals.
        /// This is the shape RestoreConfigurationCalculationData accepts, so a snapshot can be
        /// taken before a change and written back afterwards.
        /// </summary>
        Dictionary<Guid, Dictionary<string, decimal?>> SnapshotConfigurationCalculationData(TreeStructureItem<ConfigurationItem> rootItem);

        /// <summary>
        /// Takes the read-only form of the snapshot that SnapshotConfigurationCalculationData
        /// returns.
        /// </summary>
        void RestoreConfigurationCalculationData(IReadOnlyDictionary<Guid, Dictionary<string, decimal?>> calculationDataSnapshot);

        /// <summary>
        /// Passes the processed price list back through an out parameter; the bool return reports
        /// how the item logic ended.
        /// </summary>
        bool RunPriceListItemLogic(bool selected, Guid priceListItemId, Guid configurationItemId, out List<PriceListItemInfo> processedPriceList);

        ScriptExecuteResult FireOnPriceListClosed(PriceListClosedArgs args, out PriceListClosedReturnArgs returnArgs);
        #endregion

        #region ProductGroup

        /// <summary>
        /// Marked Obsolete.
        /// </summary>
        [Obsolete("This method don't use anymore")]
        BusinessFields LoadAsBusinessFields(string language);

        ProductGroups GetProductGroups(string language);

        ExtendedProductGroups LoadExtendedProductGroups();

        SaveExtendedProductGroupResponse SaveProductGroup(ExtendedProductGroupItem item);

        OperationResult NewProductGroup(out ExtendedProductGroupItem extendedProductGroupItem);
        #endregion

        #region ProgramEventsService

        /// <summary>
        /// Generate a new ProposalId
        /// </summary>
        /// <param name="creationMode">Identifies the mode in which this method function</param>
        /// <param name="destinationProjectId">The destination project GUID</param>
        /// <param name="sourceProposalId">The guid of the proposal to use as a "template"</param>
        /// <param name="proposalIdMainPart"></param>
        /// <param name="proposalIdAppendixPart"></param>
        /// <param name="editableProposalIdDefinition"></param>
        /// <returns></returns>
        string GenerateNewProposalId(
            NewProposalCreationMode creationMode,
            Guid destinationProjectId,
            Guid sourceProposalId,
            out string proposalIdMainPart,
            out string proposalIdAppendixPart,
            out EditableProposalIdDefinition editableProposalIdDefinition);

        /// <summary>
        /// isProjectIdValid reports whether the generated id is valid.
        /// </summary>
        string GenerateNewProjectId(CreateNewProjectIdArgs inputParameters, out bool isProjectIdValid);

        ScriptExecuteResult Calculate();

        /// <summary>
        /// Evaluates special requirements.
        /// </summary>
        /// <returns></returns>
        List<SpecialRequirement> CheckSpecialRequirements();

        /// <summary>
        /// Executes the configurator logic without controlling the gui (in TestMode).
        /// The changed attribute values are not saved to the database (and therefore will not
        /// be seen while using the standard GUI controls for configuration)
        /// </summary>
        /// <returns>
        /// result info with a list of configurator objects causing validation errors
        /// </returns>
        ConfiguratorObjectUsageInfos CheckConfiguratorLogic();

        /// <summary>
        /// Returns the result from the latest invokation to theCalculate() method in an instance of 
        /// ScriptExecuteResult.
        /// </summary>
        /// <remarks>
        /// The content of ScriptExecuteResult is being used for displaying the negative result of a 
        /// calculation process in 
        /// the View.
        /// </remarks>
        ///  <returns>
        /// The latest result in the form of a  ScriptExecuteResult object
        /// </returns>
        ScriptExecuteResult GetLatestScriptExecuteResult();

        /// <summary>
        /// This event triggers a corresponding event in the document script (Opened) for the 
        /// specified proposal.
        /// </summary>
        /// <param name="proposal">
        /// The Proposal For which to execute the Navigated to event. 
        /// Must be specified
        ///  </param>
        /// <param name="navigationTarget">
        /// The Target to which to navigate as specified in 
        /// ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.NavigationTargets
        /// </param>
        /// :
        /// <param name="additionalInformation"></param>
        NavigateToSettings FireOnNavigatedTo(Proposal proposal,
            NavigationTargets navigationTarget, string additionalInformation = null);

        ScriptExecuteResult FireOnNavigatedFrom(object referenceObject,
            NavigationSource navigationSource);

        /// <summary>
        /// Invokes the OnProposalEntered program event (method) in the document script.
        /// </summary>
        /// <param name="proposal">
        /// The instance of the proposal that has been exited. Must not be null. 
        /// </param>
        /// <param name="navigationSource"></param>
        ScriptExecuteResult FireProposalEntered(Proposal proposal, NavigationSource navigationSource);

        Result FireProposalEntering(Proposal proposal, NavigationSource navigationSource);

        /// <summary>
        /// Invokes the OnProposalExit program event (method) in the document script.
        /// </summary>
        /// <param name="proposal">
        /// The instance of the proposal that has been exited. Must not be null. 
        /// </param>
        /// <param name="exitReason">
        /// The reason for the event. 
        /// Must not be null.
        ///  </param>
        ScriptExecuteResult FireProposalExit(Proposal proposal, ProposalExitReason exitReason);

        /// <summary>
        /// Executes the OnInitializingWithBasicConfiguration program event of all scripts.
        /// </summary>
        /// <param name="proposal">Must not be null.</param>
        /// <param name="mainConfigurations">Can not be null. Could not be empty!!!</param>
        /// <param name="selectedMainConfiguration">Returns null or the one item in the parameter mainConfigurations
        /// that a script has selected while executing its method.</param>
        /// <returns>A number equal or larger zero of scripts that have been executed.</returns>
        ScriptExecuteResult FireOnInitializingWithBasicConfiguration(
            Proposal proposal,
            ConstructionKitHeaders mainConfigurations,
            out ConstructionKitHeader selectedMainConfiguration);


        /// <summary>
        /// The list of components that should be expanded.
        /// </summary>
        /// <param name="configurationTreeContext"></param>
        /// <param name="navigationSource"></param>
        /// <returns></returns>
        IEnumerable<Guid> GetInitialExpandedComponentIDs(ConfigurationTreeContext configurationTreeContext, NavigationSource? navigationSource = null);

        /// <summary>
        /// ShowHelpFileInScript
        /// </summary>
        /// <param name="proposal">Must be specified.</param>
        /// <param name="showHelpInformationArgs">Must be specified.</param>
        void ShowHelpFileInScript(Proposal proposal, ShowHelpInformationArgs showHelpInformationArgs);

        bool HasImplementation(ProgramEventTypes programEventType);

        /// <summary>
        /// Fires a program event of all scripts which are implementing
        /// those.
        /// </summary>
        /// <param name="args"></param>
        /// <param name="documentExportingReturnArgs"></param>
        /// <returns></returns>
        ScriptExecuteResult FireOnDocumentExporting(DocumentExportingArgs args,
            out DocumentExportingReturnArgs documentExportingReturnArgs);


        ScriptExecuteResult FireOnExportTranslationManager(ExportTranslationManagerArgs inputParameters,
            out ExportTranslationManagerReturnArgs exportTranslationManagerReturnArgs);

        ScriptExecuteResult FireOnImportTranslationManager(ImportTranslationManagerArgs inputParameters,
            out ImportTranslationManagerReturnArgs importTranslationManagerReturnArgs);

        /// <summary>
        /// Besides the return args, a delegate comes back through disposeScriptContext for the
        /// caller to dispose the script context.
        /// </summary>
        ScriptExecuteResult FireOnShowingConfiguratorAttributes(ShowingConfiguratorAttributesArgs inputParameters, out ShowingConfiguratorAttributesReturnArgs showingConfiguratorAttributesReturnArgs, out DisposeScriptContextDelegate disposeScriptContext);

        ScriptExecuteResult FireOnApplicationStarted(ApplicationStartedArgs inputParameters, out ApplicationStartedReturnArgs applicationStartedReturnArgs);

        ScriptExecuteResult FireOnApplicationClosing(ApplicationClosingArgs inputParameters, out ApplicationClosingReturnArgs applicationClosingReturnArgs);

        ScriptExecuteResult FireGenerateProposalInfoLine(GenerateProposalInfoLineArgs inputParameters, out GenerateProposalInfoLineReturnArgs generateProposalInfoLineReturnArgs);
        #endregion

        #region ProjectService
        /// <summary>
        /// Get the list of all Project items.
        /// </summary>
        /// <returns></returns>
        List<ProjectInfo> GetProjectInfos();

        Project GetProjectFromDataRepository(Guid projectId);

        /// <summary>
        /// Determines whether post with the attribute projectId exists.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>
        /// 	<c>true</c> if [is project id existing] [the specified project id]; otherwise, <c>false</c>.
        /// </returns>
        bool ExistsProjectId(string projectId);

        Project GetProject(Guid projectId);

        /// <summary>
        /// Return the ProjectInfo associated with the specified project ID.
        /// </summary>
        /// <param name="projectId">The project with the corresponding ProjectId.</param>
        /// <returns></returns>
        ProjectInfo GetProjectInfo(Guid projectId);

        ProjectInfos GetProjectInfoList(List<Guid> internalProjectIds);

        /// <summary>
        /// Saves the project.
        /// </summary>
        /// <param name="project">Must not be null.</param>
        /// <returns></returns>
        CoreErrorInfo SaveProject(Project project);

        ProjectCustomDefinitionValues GetProjectCustomDefinitionValues(Guid projectID);

        TrackableCollection<Project> GetProjectsWithFilter(FilterQuery filterProject);

        /// <summary>
        /// Creates a new project
	    /// </summary>
        /// <param name="newProjectId"></param>
        /// <param name="errorMessageInfo"></param>
        /// <returns>The new project item that could already be saved in database if you give correct parameters</returns>
        Project CreateNewProject(string newProjectId, out MessageInfo errorMessageInfo);

        /// <summary>
        /// Both include flags default to false, so custom definition values and companies are left
        /// out unless requested.
        /// </summary>
        Server.DataAccess.Core.Projects.Projects GetProjects(bool includeCustomDefinitionValues = false, bool includeCompanies = false);

        IEnumerable<ProjectInfo> LoadProjectInfos();

        Project BuildInitializedProject(Guid? parentId);

        CoreErrorInfo DeleteProject(Guid internalProjectID);

        List<ProjectComputedField> ComputeProjectFields(
            ComputeProjectFieldsArgs computeProjectFieldsArgs,
            out List<ProjectControlItemInfo> projectChangedControlItemInfos);

        /// <summary>
        /// Removes the lock of a project
        /// </summary>
        /// <param name="projectID">ProposalID</param>
        /// <returns>possible Errors</returns>
        CoreErrorInfo RemoveLockProject(Guid projectID);

        Result SaveProjectUserRoleAssignment(UserRoleAssignment userRoleAssignment);

        Result<List<UserRoleAssignment>> LoadProjectUserRoleAssignments(Guid internalProjectID);

        Result DeleteProjectUserRoleAssignment(UserRoleAssignment userRoleAssignment);

        Result<Common.DataTransferObjects.Entity.Project> GetProject(GetProjectArgs parameter);

        Task<Result<Common.DataTransferObjects.Entity.Project>> GetProjectAsync(GetProjectArgs parameter);

        Task<Result<ApplyQueryResult<List<Common.DataTransferObjects.Entity.Project>>>> GetProjectListAsync(GetProjectListArgs args);

        Task<Result<ApplyQueryResult<List<Tuple<string, int>>>>> GetProjectUniqueValuesAsync(GetProjectUniqueValuesArgs args);

        Task<Result<GetProjectIndexReturnArgs>> GetProjectIndexAsync(GetProjectIndexArgs args);
        #endregion

        #region RightManagementService
        /// <summary>
        /// Gives back the <see cref="RolePermissionInfo"/> of the project, that are given by the userroles inheritance
        /// </summary>
        /// <param name="internalProjectID"></param>
        /// <returns></returns>
        Result<RolePermissionInfo> LoadProjectPermissionsInherited(Guid internalProjectID);

        #endregion

        #region ProposalService
        ProposalsResponse GetProposalsByFilter(ProposalFilterLoadSettings proposalFilterLoadSettings);

        Server.DataAccess.Core.Proposals.Proposals GetProposalsByFilterConditions(Dictionary<string, object> filterConditions);

        Result<ProposalInfos> GetProposalInfosByFilter(
            ProposalGridPropertyAndValueListSettings proposalGridPropertyAndValueListSettings,
            ProposalFilterLoadSettings proposalFilterLoadSettings);

        Result<ProposalComponentInfoList> GetProposalComponentInfosByFilter(
            ProposalFilterLoadSettings proposalFilterLoadSettings);

        Result<ProposalComponentInfoList> GetProposalComponentInfosByFilter(
            ProposalGridPropertyAndValueListSettings proposalGridPropertyAndValueListSettings,
            ProposalFilterLoadSettings proposalFilterLoadSettings);

        /// <summary>
        /// The new proposal id and its main and appendix parts are passed in separately; errors
        /// come back through errorMessageInfo.
        /// </summary>
        Proposal CreateNewProposal(
            CreateNewProposalIdArgs createNewProposalIdArgs,
            string newProposalId,
            string proposalIdMainPart,
            string proposalIdAppendixPart,
            Guid userId,
            ClientDetails currentClientDetails,
            out MessageInfo errorMessageInfo);

        Result<IProposal> CreateNewProposal(
            CreateNewProposalArgs args);

        /// <summary>
        /// The proposal is identified by its string id; failures come back through errorMessage.
        /// </summary>
        bool DeleteProposal(string proposalID, out string errorMessage);

        void ForceDeleteProposal(Guid internalProposalId);

        /// <summary>
        /// loadedProjectInfos defaults to null.
        /// </summary>
        Server.DataAccess.Core.Proposals.Proposals GetProposals(Guid projectID, IEnumerable<ProjectInfo> loadedProjectInfos = null);

        Server.DataAccess.Core.Proposals.Proposals GetFavoriteProposals(LBUser currentUser);

        /// <summary>
        /// Pairs with StopCollectingProposalChanges: changes are gathered between the two calls,
        /// and the Stop call returns them as a ProposalChangeSet, which ProcessProposalChangeSet
        /// can then take.
        /// </summary>
        void StartCollectingProposalChanges();

        /// <summary>
        /// Ends the collection begun by StartCollectingProposalChanges and hands back what was
        /// gathered, so call it only after Start.
        /// </summary>
        ProposalChangeSet StopCollectingProposalChanges();

        /// <summary>
        /// Takes no arguments, unlike SaveProposal2, which takes the proposal to save.
        /// </summary>
        CoreErrorInfo SaveProposal();

        CoreErrorInfo SaveProposal2(Proposal proposal);

        /// <summary>
        /// Takes a change set, such as the one StopCollectingProposalChanges returns.
        /// </summary>
        void ProcessProposalChangeSet(ProposalChangeSet proposalChangeSet);

        ProposalInfo GetSelectedProposalGridPropertyAndValueList(ProposalGridPropertyAndValueListSettings proposalGridPropertyAndValueListSettings,
            Guid selectedInternalProposalID);

        List<ProposalInfo> GetProposalsGridPropertyAndValueList(
            ProposalGridPropertyAndValueListSettings proposalGridPropertyAndValueListSettings);

        /// <summary>
        /// Same pattern as SetLockOnElement: the holder of the lock comes back through the nullable
        /// lockedByUserID.
        /// </summary>
        CoreErrorInfo SetLockOnProposal(Guid internalProposalID, LockingMode lockingMode,
            ClientDetails currentClientDetails, out Guid? lockedByUserID);

        Result ProposalCleanUp(ProposalCleanUpArgs cleanUpArgs);

        /// <summary>
        /// Asynchronous counterpart of ProposalCleanUp.
        /// </summary>
        Task<Result> ProposalCleanUpAsync(ProposalCleanUpArgs cleanUpArgs);

        ObservableCollection<ProjectInfo> LoadProjectGridPropertyAndValueList(ProjectGridLoadSettings projectGridLoadSettings);

        ProjectInfo GetSelectedProjectGridPropertyAndValueList(
            CustomDefinitionInfos customDefinitionInfos,
            SystemViews systemViewColumnTemplateItemList,
            Dictionary<string, SystemViewColumnTemplateItem> dictionarySystemProposalViewColumnTemplates,
            SysCodes sysCodes,
            Guid selectedInternalProjectID, string loginCultureInfoName);

        /// <summary>
        /// Computes proposal fields/controls.
        /// </summary>
        /// <param name="editProposal">Must be specified.</param>
        /// <param name="changedPropertyName">Could be null or empty. In this case the whole set 
        /// of fields/controls should be re-evaluated. E.g. if the page is opened.</param>
        /// <param name="proposalControlItemInfos">Must be the list of controls to re-evaluate. If null, the complete list reachable controls is loaded. Typically this is the entire list of controls, 
        /// provided you don´t have hidden some of the fields/controls.</param>
        /// <param name="proposalChangedControlItemInfos">Can be null. If specified it is the filtered list from proposalControlItemInfos.</param>
        /// <returns></returns>
        List<ProposalComputedField> ComputeProposalFields(
            Proposal editProposal,
            string changedPropertyName,
            List<ProposalControlItemInfo> proposalControlItemInfos,
            out List<ProposalControlItemInfo> proposalChangedControlItemInfos);

        /// <summary>
        /// Computes proposal fields/controls.
        /// </summary>
        /// <param name="changeCompanyArgs">Must be specified.</param>
        /// <param name="errorMessage">If not an empty string, an error occurred.</param>
        void CompanyChangedInProposal(ChangeCompanyArgs changeCompanyArgs, out string errorMessage);

        /// <summary>
        /// Evaluates all appendix numbers available for the given (lastProposal) proposal, respectively for the proposal ID in the
        /// configuration.
        /// </summary>
        /// <param name="lastProposal">Must be specified (even if it is not assigned to the configuration).</param>
        /// <returns></returns>
        Dictionary<int, Guid> GetProposalAppendixList(Proposal lastProposal);

        /// <summary>
        /// Evaluates for all configuration items whether any of them has specialized long text and sets the corresponding
        /// flags.
        /// </summary>
        /// <param name="configuration"></param>
        void SetHasAnySpecializedLongTextFlag(Configuration.Configuration configuration);

        OpenNewProposalDialogReturnArgs FireOnOpenNewProposalDialog(OpenNewProposalDialogArgs parameters);

        FindAttributeInfos FindAttributesByDescription(string description, string language = null);

        FindAttributeValueInfos GetFindAttributeValuesByName(string attributeName, string language);

        Result<Validity> SetProposalReleaseStatus(Guid internalProposalId, ProposalStatusFixedEnum proposalStatusFixedEnum);

        /// <summary>
        /// Ids of the moved proposals are returned. Reasons come back through an out list; the
        /// overload below takes info types instead of entities.
        /// </summary>
        List<Guid> MoveProposalsToProject(List<Common.DataTransferObjects.Entity.Proposal> proposals, Common.DataTransferObjects.Entity.Project targetProject,
           out List<string> reasons);

        List<Guid> MoveProposalsToProject(ProposalInfos proposals, ProjectInfo targetProject,
            out List<string> reasons);

        void MakeProposalVisible(Proposal proposal);

        Result SaveProposalUserRoleAssignment(UserRoleAssignment userRoleAssignment);

        Result<List<UserRoleAssignment>> LoadProposalUserRoleAssignments(Guid internalProposalId);

        Result DeleteProposalUserRoleAssignment(UserRoleAssignment userRoleAssignment);

        /// <summary>
        /// Asynchronous counterpart of GetProposal(GetProposalArgs), taking the same argument type.
        /// </summary>
        Task<Result<Common.DataTransferObjects.Entity.Proposal>> GetProposalAsync(GetProposalArgs parameter);

        Result<ApplyQueryResult<List<Common.DataTransferObjects.Entity.Proposal>>> GetProposalList(GetProposalListArgs args);

        Task<Result<ApplyQueryResult<List<Common.DataTransferObjects.Entity.Proposal>>>> GetProposalListAsync(GetProposalListArgs args);

        Task<Result<ApplyQueryResult<List<Tuple<string, int>>>>> GetProposalUniqueValuesAsync(GetProposalUniqueValuesArgs args);

        Task<Result<GetProposalIndexReturnArgs>> GetProposalIndexAsync(GetProposalIndexArgs args);

        /// <summary>
        /// Gives back the <see cref="RolePermissionInfo"/> of the proposal, that are given by the userroles or rules.
        /// NOTE: Currently Only the userrole information's are returned!
        /// </summary>
        /// <param name="internalProposalID"></param>
        /// <returns></returns>
        Result<RolePermissionInfo> LoadProposalPermissions(Guid internalProposalID);

        #endregion

        #region ScriptServerService

        ExecuteCustomScriptResult ExecuteCustomScript(Guid scriptId, CustomScriptArgs args);

        /// <summary>
        /// By default this compiles as C#, does not set a checksum, and honours the bypassCache and
        /// forceToUseTheLatestRelease flags given by the caller.
        /// </summary>
        ScriptingToolsAndUtilities.Models.CompilerMessages.CompilerMessagesBase CompileScript(
            CustomScriptDto customScript,
            bool bypassCache,
            bool forceToUseTheLatestRelease,
            CompilerLanguage language = CompilerLanguage.CSharp,
            bool setCheckSum = false);

        OperationResult EnsureScriptIsReadyToUse(string scriptName);

        ScriptExecuteResult ExecuteScript(
            CustomScriptDto customScript,
            MemoryStream argumentsStream);

        ScriptExecuteResult DebugScript(
            CustomScriptDto customScript,
            MemoryStream argumentsStream);

        List<CustomScriptInfo> LoadScriptVersions(
            Guid scriptGroupId);

        /// <summary>
        /// category is nullable; bypassCache defaults to false.
        /// </summary>
        List<CustomScriptInfo> LoadScriptList(
            CustomScriptType? category, bool bypassCache = false);

        CustomScriptDto LoadScriptVersion(Guid id);

        /// <summary>
        /// Marked Obsolete; the attribute text points callers to LoadScript(Guid, bool).
        /// </summary>
        [Obsolete("Use LoadScript() instead. (double implementation)")]
        CustomScriptDto LoadScriptByScriptKpId(Guid id);

        /// <summary>
        /// bypassCache defaults to false, so a cached script may be returned unless the caller asks
        /// otherwise.
        /// </summary>
        CustomScriptDto LoadScript(Guid id, bool bypassCache = false);
        /// <summary>
        /// scriptType defaults to LogicScript, so a name that belongs to another script type needs
        /// the type passed explicitly.
        /// </summary>
        CustomScriptDto LoadScriptByName(String scriptName, CustomScriptType scriptType = CustomScriptType.LogicScript);

        /// <summary>
        /// When the source code is changed, sourceCodeChanged is set and the new text comes back in
        /// changedSourceCode.
        /// </summary>
        OperationResult EnsureSecondImplementationExists(CustomScriptDto customScript, out bool sourceCodeChanged, out string changedSourceCode);

        Guid SaveScript(
            CustomScriptDto script);

        List<string> GetScriptCategories();

        CustomScriptDto InitializeScript(CustomScriptDto customScript, PersonItem person);

        void SetScriptDebugMode(bool debugMode);

        void SetScriptTestMode(Guid scriptsKpId, Guid userId, bool testMode);

        /// <summary>
        /// Errors and the list of users come back through out strings.
        /// </summary>
        CustomScriptInfo CancelScriptEditing(
            Guid scriptId, out string errorMessage, out string usedByList);

        bool ReleaseScriptVersion(
            Guid scriptId, string comment);

        bool ReleaseAllScriptVersions(Guid userId, string comment);

        /// <summary>
        /// Errors and the list of users come back through out strings, as in CancelScriptEditing.
        /// </summary>
        bool DeleteScript(
            Guid id, out string errorMessage, out string usedByList);

        #region custom program events
        /// <summary>
        /// Arguments are passed as a params array of objects, so their number and order must match
        /// what the given program event expects.
        /// </summary>
        object ExecuteCustomProgramEvent(ProgramEventTypes programEventType, params object[] arguments);
        #endregion

        #region refresh
        /// <summary>
        /// Notify any interested proces that the script definition
        /// list has changed (deleted). Currently this is used by the ToolBarService
        /// to refresh the list of Scripts in the dropdown for executing scripts from the
        /// toolbar
        /// </summary>
        void NotifyScriptsUpdated();

        #endregion

        #region sql functionality
        /// <summary>
        /// Runs the raw SQL text given. The result types follow ADO.NET: a single value, a reader,
        /// an affected-row count, or a DataSet.
        /// </summary>
        object SqlExecuteScalar(string sql);

        /// <summary>
        /// Returns a live IDataReader from ADO.NET, so the caller must dispose it.
        /// </summary>
        IDataReader SqlExecuteReader(string sql);

        /// <summary>
        /// Returns the affected-row count as ADO.NET reports it.
        /// </summary>
        int SqlExecuteNonQuery(string sql);

        DataSet SqlExecuteDataSet(string sql);
        #endregion

        #region dynamic entities
        /// <summary>
        /// Generates new code for those scripts which do have dependencies (to dynamic entities) and compiles
        /// those scripts, provided the assembly for dynamic entities does not exist any more or has been changed.
        /// Also compiles a new dynamic entities assembly and updates all scripts depending on it.
        /// </summary>
        /// <remarks>
        /// The new dynamic entities assembly could be requested with the method <see cref="GetDynamicEntitiesAssemblyInstance()" /> or loaded from the disk
        /// using the method <see cref="GetDynamicEntitiesAssemblyFileName()" /> .
        /// </remarks>
        /// <param name="newAssembly"></param>
        /// <returns>True if
        /// - the dynamic entities assembly has been compiled from scratch
        /// - any script has been compiled from scratch
        /// - the assemblies which are used by any script to get access to the dynamic entities has been compiled from scratch and
        /// have been updated in the scripting environment and therefore have no longer access to old assembly (dependency DLL (technically named Leegoo.Entities.dll)).
        /// </returns>
        bool UpdateDynamicEntities(out Assembly newAssembly);

        #endregion

        /// <summary>
        /// Both counts are out parameters. Read them together with the bool return to tell a run
        /// with no work from a run with failures.
        /// </summary>
        bool ReCompileScripts(CustomScriptType[] scriptTypes, bool forceRecompile, out int numberOfRecompiledScripts, out int numberOfScriptsWithErrors);

        bool InvalidateAllScripts();

        string ImportWsdl(string wsdl);

        /// <summary>
        /// This method converts a (custom) script DTO into a script helper DTO.
        /// </summary>
        /// <param name="snippet"></param>
        /// <returns></returns>
        Result<CustomScriptDto> ConvertToScriptHelper(CustomScriptDto snippet);

        #endregion

        #region ScriptSettingsService
        List<string> GetAllScriptReferences();

        string GetDynamicEntitiesAssemblyFileName();

        Assembly GetDynamicEntitiesAssemblyInstance();

        List<string> GetCustomImports();

        List<string> GetCustomUsings();

        /// <summary>
        /// Returns true, if the dynamic entities assembly has just been updated due to config changes. This means
        /// not, that the scripts compiled against this assembly version are newer. The update of those scripts
        /// is throw the application later.
        /// </summary>
        /// <returns></returns>
        bool DynamicEntitiesAssemblyHasJustBeenUpdated();

        /// <summary>
        /// Returns a list of all dynamic entities.
        /// </summary>
        /// <returns></returns>
        List<string> GetDynamicEntitiesDbSetClasses();

        List<string> GetAllScriptUsings();

        /// <summary>
        /// Returns a list of all class names which can be referenced within a script. These include all the classes
        ///  in the dynamic entities assembly.
        /// </summary>
        /// <returns></returns>
        List<string> GetScriptRelevantClassNames();
        #endregion

        #region ScriptSubstitutionService
        /// <summary>
        /// Retrieves an hierarchical List of ObjectHierarchyItems Objects for the given ProposalID filtered by ComponentID.
        /// </summary>
        /// <param name="proposal">Must be specified.</param>
        /// <param name="configurationItemId">Can be specifed to evaluate the list starting from a certain configuration item (e.g. component).</param>
        /// <returns></returns>
        TreeStructure<ObjectHierarchyItem> GetObjectHierarchy(Proposal proposal, Guid? configurationItemId);

        /// <summary>
        /// Retrieves an hierarchical List of ObjectHierarchyItems Objects for the given ProposalID filtered by ComponentID.
        /// </summary>
        /// <param name="proposalId">Must be specified.</param>
        /// <param name="configurationItemId">Can be specifed to evaluate the list starting from a certain configuration item (e.g. component).</param>
        /// <returns></returns>
        TreeStructure<ObjectHierarchyItem> GetObjectHierarchy(Guid? proposalId,
            Guid? configurationItemId);

        /// <summary>
        /// Retrieves an hierarchical List of ObjectHierarchyItems Objects for the given ProposalID filtered by ComponentID.
        /// NOTE: This method only works if a proposal is loaded. Otherwise throws a OperationCanceledException!
        /// </summary>
        /// <returns></returns>
        TreeStructure<ObjectHierarchyItem> GetObjectHierarchy();

        Result<SubstituteBatchResultParameters> SubstituteBatch(
            SubstituteBatchParameters parameters);
        #endregion

        #region ScriptToolsService
        Result<ScriptCheckoutInfos> LoadScriptCheckoutInformation();

        Result<ScriptCheckoutFiles> GenerateScriptCheckoutFiles(CustomScriptDto script,
            bool includeScriptFile, string architecture);
        #endregion

        #region SnippetService
        /// <summary>
        /// Extracts the implementation of all snippets in a given source code
        /// </summary>
        /// <param name="sourceCode">source code</param>
        /// <param name="newSourceCode">source code with replaced regions for snippet implementation</param>
        /// <returns>code of all snippets used in source code</returns>
        Result<string> GetSnippetsSourceCode(string sourceCode, out string newSourceCode);
        #endregion

        #region SystemCodes
        DataGroups GetDataGroups();

        SysCodesDataGroup GetSysCodesByDataGroup(string dataGroup);

        SysCodesDataGroup GetSysCodesByDataGroupAndLanguage(string language, string dataGroup);

        void Save(SysCodesDataGroup items);

        /// <summary>
        /// code and sequentialNumber are nullable.
        /// </summary>
        SysCodeItemDataGroup NewSysCodeItemDataGroup(string dataGroupName, bool customDataGroup, int? code, int? sequentialNumber);

        SysCodes GetSysCodes(string dataGroup, string language);

        CoreErrorInfo SaveDataGroupItem(DataGroupItem item);

        DataGroupItem NewCustomDataGroup();

        MappingDatagroups GetMappingDatagroups();

        Units GetUnitsConversion();

        CoreErrorInfo SaveUnitsItem(UnitsItem item);

        Result<SysCodeInfo> RepresentsSysCode(string propertyPath);

        #endregion

        #region SysSettingService

        List<string> GetSysProfile();

        RegionProfiles LoadRegionProfiles();

        RegionProfile LoadRegionProfileByPrimaryKey(Guid profileID);

        string GetSysSettingsParameterValue(SysSettingsParameter parameter);

        string GetDefaultLanguage();

        /// <summary>
        /// Retrive from database configuration file, or (when admin) ask end user for a (new) customerID
        /// </summary>
        /// <exception cref="OperationCanceledException">if login user want to cancle this dialog or is not the admin</exception>
        /// <returns> new customerID</returns>
        Guid? ReadCustomerId();

        /// <summary>
        /// //CustomerId read only from db (called by AppUpdateService)
        /// <para>No exceptions!</para> 
        /// </summary>
        /// <returns>customerId from DB, or null if exception occurs</returns>
        Guid? ReadCustomerIdFromDatabase();

        CoreErrorInfo SaveSysSettingsParameterValue(SysSettingsParameter parameter, string parameterValue);
        #endregion

        #region SysSqlService

        IEnumerable<CustomQuery> LoadAllCustomQueries();

        CustomQueries GetCustomQueriesByType(CustomQueryType queryType);

        CoreErrorInfo DeleteCustomQuery(Guid customQueryID);

        CoreErrorInfo SaveCustomQuery(CustomQuery customQuery);

        #endregion

        #region SystemSettingsService
        SysSettings LoadSystemSettings();

        CoreErrorInfo SaveNotificationSettings(IEnumerable<SystemEmailNotification> notifications);

        List<SystemEmailNotification> GetAllEmailNotifications();

        bool IsFeatureHidden(Features feature);
        #endregion

        #region TableCompressionService

        bool CompressFileData(String compressTable);

        bool DeCompressFileData(String decompressTable);

        #endregion

        #region ViewInfoService
        SystemViewSchemas LoadSystemViewSchemaHeaders();

        SystemViewSchemas LoadSystemViewSchemaHeaders(ViewSchemaTypes type);

        SystemViewSchema NewSystemViewSchema();

        CoreErrorInfo SaveSystemViewSchema(SystemViewSchema item);

        CoreErrorInfo DeleteSystemViewSchema(Guid ID);

        SystemViews LoadSystemViewsByHeaderID(Guid headerID);

        #endregion

        #region ViewService
        IList<SystemViewColumnTemplateItem> GetSystemViewColumnTemplates(string moduleName);

        IEnumerable<SystemViewColumnTemplateItem> GetAvailableFilterRelationItems();

        CoreErrorInfo SaveSystemViews(SystemViews items);

        SystemView NewSystemView(Guid headerID, ViewItem viewItem);

        CoreErrorInfo SaveSystemViewColumnTemplates(IList<SystemViewColumnTemplateItem> items);

        SystemViewColumnTemplateItem NewSystemViewColumnTemplate(string moduleName);

        /// <summary>
        /// Resets the avaialbe attributes. Saves all available attributes to the database with systemViewColumnName and status irrelevant.
        /// </summary>
        /// <param name="moduleName"></param>
        /// <returns>list of view column template items</returns>
        IList<SystemViewColumnTemplateItem> ResetAvailableAttribute(
           string moduleName);

        IList<ViewColumnDefinition> GetDynamicColumns(
            ModuleName moduleName, SystemViewName systemView);

        Result<ApplyQueryResult<List<IViewColumnDefinition>>> GetDynamicColumns(LoadViewColumnsParameter loadViewColumnsParameter);

        SystemViews GetSystemViewDefaultColumns(
            ModuleName moduleName, SystemViewName systemViewName, Guid headerId, ViewItem viewItem);

        CopySystemViewResponse CopySystemView(Guid oldHeaderID, Guid newHeaderID, string moduleName,
            string oldViewName, string newViewName);

        SystemViewSchemaResponse CopySystemSchema(Guid headerID, string newName, string newType);

        int GetLastNumberOfTitleLine();

        bool ViewPositionExists(IList<string> fieldNames);

        Result<List<string>> LoadViewNames(LoadViewNamesParameter parameter);
        #endregion

        #region TemplateService
        byte[] GetTemplate(Guid templateId);

        byte[] GetCompressedTemplate(Guid templateId);

        List<TemplateInfo> GetTemplateInfos();

        /// <summary>
        /// category is nullable; on failure the reason comes back through errorMessage.
        /// </summary>
        TemplateInfo ImportTemplateToInventory(string filename, byte[] fileData, Guid? category, out string errorMessage);

        bool DeleteTemplateFromInventory(Guid templateId, out string errorMessage);

        bool SetTemplateDescription(Guid templateId, string newDescription, out string errorMessage);

        List<Guid> GetTemplateIdsWithHashCode(string hashCode);

        /// <summary>
        /// A null categoryId passes no category.
        /// </summary>
        void SetTemplateCategory(Guid templateId, Guid? categoryId);

        List<TemplateInfo> GetTemplatesByCategory(Guid categoryId);

        void SetTemplateCategory(List<Guid> templateIds, Guid? categoryId);

        Result SetTemplateCategory(SetTemplateCategoryParameter parameter);

        Task<Result> SetTemplateCategoryAsync(SetTemplateCategoryParameter parameter);

        Task<Result<List<TemplateInfo>>> GetTemplateInfosAsync();

        Task<Result<byte[]>> GetTemplateDataAsync(Guid templateId);

        Task<Result> DeleteTemplateFromInventoryAsync(Guid templateId);

        Task<Result> SetTemplateDescriptionAsync(Guid templateId, string newDescription);

        /// <summary>
        /// Asynchronous counterpart of ImportTemplateToInventory; errors come back in the Result,
        /// not through an out string.
        /// </summary>
        Task<Result<TemplateInfo>> ImportTemplateToInventoryAsync(string filename, byte[] fileData, Guid? category);

        Task<Result<List<Guid>>> GetTemplateIdsWithHashCodeAsync(string hashCode);

        Task<Result<List<TemplateInfo>>> GetTemplatesByCategoryAsync(Guid categoryId);
        #endregion

        #region DocumentGeneratorService

        #region TemplateCollection Service
        bool SaveTemplateSet(TemplateSet newSet, string language);

        List<Template> LoadAllTemplateInfos(string language);

        List<TemplateInfo> LoadTemplateInfos(Guid setId);

        DataTable GetTemplateSetMatrix(Guid setId, string language);

        CoreErrorInfo SaveDgTemplateHeader(DocumentSetTreeListHelperClass saveItem);

        List<TemplateSet> LoadTemplateSets(string language);

        List<TemplateSet> LoadTemplateSet(Guid templateSetHeaderID);

        CoreErrorInfo DeleteTemplateSet(Guid setId);

        List<SetDescriptionHelperClass> LoadAllRemarksForSet(Guid setId);

        List<SetDescriptionHelperClass> LoadAllRemarksForSetEntry(Guid setId, Guid templateId);

        OperationResult SaveRemarkTranslations(
            List<SetDescriptionHelperClass> remarks, Guid setId);

        Task<Result> EnsureConfiguratorTemplateCategoryTreeAsync();
        #endregion
        #endregion

        #region TranslationManagerService
        bool ExportTranslationManagerElements(List<TranslationManagerElementsClass> selectedElements,
            TranslationManagerExportParameterClass translationManagerExportParameterClass);

        List<string> ImportTranslationManagerElements(SysCodes sysCodes);

        Dictionary<string, TranslationManagerElementsClass> LoadTranslationManagerElementsClass(
            TranslationManagerElementParameterClass translatioManagerElementParameterClass);

        byte[] ExportTranslationManagerDescriptions(IEnumerable<TranslationManagerElementsClass> changedDescriptionList);

        /// <summary>
        /// The source language, target language and error messages come back through out strings.
        /// </summary>
        Elements ImportTranslationManagerDescriptions(byte[] fileData, out string sourceLanguage, out string targetLanguage, out string errorMessages);
        #endregion

        #region TravelModeService
        Common.DataTransferObjects.TravelMode.UserTableInfos GetAllUserTables();

        OperationResult SetUserTableTravelModeRelevance(Common.DataTransferObjects.TravelMode.UserTableInfo userTableInfo);

        Common.DataTransferObjects.TravelMode.TravelModeProblems CheckTravelModePrerequisits();

        void DisableTravelMode();

        /// <summary>
        /// The password is passed as a plain string together with the authentication mode.
        /// </summary>
        bool CheckTravelModeConnection(string sqlserver, string username, string password,
            Enums.SqlServerAuthenticationMode sqlServerAuthenticationMode);

        /// <summary>
        /// Takes the same SqlCredentials type as ChangeToTravelMode.
        /// </summary>
        bool SwitchToExistingTripDb(SqlCredentials credentials);

        Common.DataTransferObjects.TravelMode.TravelingUserInfos GetCurrentlyTravelingUsers();

        OperationResult ResetTravelModeForUser(Guid userId);
        #endregion

        #region TravelMobilService

        void CopyProgressIndicatorDialogUserSettingsToMasterDB();
        #endregion

        #region CommonTypes
        /// <summary>
        /// The assembly name is passed as a string.
        /// </summary>
        ModuleInfo ReadServerModuleInfos(string assemlbyName);
        #endregion

    }
}
