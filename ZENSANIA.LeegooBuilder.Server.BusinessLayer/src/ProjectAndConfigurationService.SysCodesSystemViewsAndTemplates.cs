/*
 * Forwards requests for scripting, substitution, system codes, profiles, system settings, system
 * views, templates and translations to the service objects and helpers held by this class, and
 * mostly returns their results unchanged. A few members add logic of their own. ReadCustomerId
 * parses the configured customer id. LoadScriptCheckoutInformation collects the paths and settings
 * needed for a script checkout and turns any exception into a failed result. The template
 * inventory wrappers turn Result objects into bool-plus-message returns, or swap null payloads for
 * empty collections. The only state set up here is the ModuleInfoReader, created on first use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.SysCodesClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Ribbon;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using Units = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.Units;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TranslationManager;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Templates;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;

using SystemEmailNotification = ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SystemEmailNotification;
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public partial class ProjectAndConfigurationService : ServiceBase, IProjectAndConfigurationService
    {
        public Assembly GetDynamicEntitiesAssemblyInstance()
        {
            // This method and the members down to GenerateScriptCheckoutFiles pass their arguments
            // straight to ScriptingService and add no checks or conversions of their own.
            return ScriptingService.GetDynamicEntitiesAssemblyInstance();
        }


        public List<string> GetCustomImports()
        {
            return ScriptingService.GetCustomImports();
        }

        public List<string> GetCustomUsings()
        {
            return ScriptingService.GetCustomUsings();
        }

        public bool DynamicEntitiesAssemblyHasJustBeenUpdated()
        {
            return ScriptingService.DynamicEntitiesAssemblyHasJustBeenUpdated();
        }

        public List<string> GetDynamicEntitiesDbSetClasses()
        {
            return ScriptingService.GetDynamicEntitiesDbSetClasses();
        }

        public List<string> GetAllScriptUsings()
        {
            return ScriptingService.GetAllScriptUsings();
        }

        public List<string> GetScriptRelevantClassNames()
        {
            return ScriptingService.GetScriptRelevantClassNames();
        }

        /// <summary>
        /// This overload takes a non-nullable Guid and goes to ScriptingService. The overload
        /// taking Guid? goes to SubstitutionService instead, so which service answers depends on
        /// the static type of the argument the caller passes.
        /// </summary>
        public TreeStructure<ObjectHierarchyItem> GetObjectHierarchy(Proposal proposal, Guid configurationItemId) => ScriptingService.GetObjectHierarchy(proposal, configurationItemId);

        /// <summary>
        /// newSourceCode is assigned by ScriptingService. This wrapper neither reads nor changes it
        /// before the caller gets it.
        /// </summary>
        public Result<string> GetSnippetsSourceCode(string sourceCode, out string newSourceCode) => ScriptingService.GetSnippetsSourceCode(sourceCode, out newSourceCode);

        /// <summary>
        /// Generates files for script checkouts
        /// </summary>
        public Result<ScriptCheckoutFiles> GenerateScriptCheckoutFiles(CustomScriptDto script, bool includeScriptFile, string architecture) => ScriptingService.GenerateScriptCheckoutFiles(script, includeScriptFile, architecture);

        // declared in another part: private ISubstitutionService SubstitutionService { get; }

        public TreeStructure<ObjectHierarchyItem> GetObjectHierarchy(Proposal proposal, Guid? configurationItemId)
        {
            // A nullable configuration item id selects this overload over the ScriptingService
            // one, so a caller holding a Guid? variable reaches SubstitutionService even when the
            // value is not null.
            return SubstitutionService.GetObjectHierarchy(proposal, configurationItemId);
        }

        public TreeStructure<ObjectHierarchyItem> GetObjectHierarchy(Guid? proposalId, Guid? configurationItemId)
        {
            // Takes ids instead of a loaded Proposal, so SubstitutionService does the lookup.
            // Either id may be null.
            return SubstitutionService.GetObjectHierarchy(proposalId, configurationItemId);
        }

        public TreeStructure<ObjectHierarchyItem> GetObjectHierarchy()
        {
            // The parameterless form passes no proposal or item context to SubstitutionService.
            return SubstitutionService.GetObjectHierarchy();
        }
        #region Batch substitution APIs

        public Result<SubstituteBatchResultParameters> SubstituteBatch(SubstituteBatchParameters parameters)
        {
            // The whole parameter object is handed over, and the Result from SubstitutionService
            // is returned without inspection.
            return SubstitutionService.SubstituteBatch(parameters);
        }

        #endregion

        /// <summary>
        /// Exposes the injected field as a property. The sys code members below all go through this
        /// property rather than the field.
        /// </summary>
        public ISysCodesService SysCodesService => _sysCodesService;

        public DataGroups GetDataGroups()
        {
            return SysCodesService.GetDataGroups();
        }

        public SysCodesDataGroup GetSysCodesByDataGroup(string dataGroup)
        {
            return SysCodesService.GetSysCodesByDataGroup(dataGroup);
        }

        public SysCodesDataGroup GetSysCodesByDataGroupAndLanguage(string language,string dataGroup)
        {
            // The argument order differs between the two methods: this wrapper takes language
            // first, and so does the service call it makes.
            return SysCodesService.GetSysCodesByDataGroupAndLanguage(language, dataGroup);
        }

        public void Save(SysCodesDataGroup items)
        {
            // This call, SaveDataGroupItem and SaveUnitsItem all call SysCodesService.Save. The
            // overload is picked by the argument type: SysCodesDataGroup, DataGroupItem or
            // UnitsItem.
            SysCodesService.Save(items);
        }

        public SysCodeItemDataGroup NewSysCodeItemDataGroup(string dataGroupName, bool customDataGroup, int? code, int? sequentialNumber)
        {
            // code and sequentialNumber are nullable and passed through as given. Any defaulting
            // for null happens in SysCodesService.
            return SysCodesService.NewSysCodeItemDataGroup(dataGroupName, customDataGroup, code, sequentialNumber);
        }

        public SysCodes GetSysCodes(string dataGroup, string language)
        {
            return SysCodesService.GetSysCodes(dataGroup, language);
        }

        public CoreErrorInfo SaveDataGroupItem(DataGroupItem item)
        {
            // Unlike Save(SysCodesDataGroup), this overload returns a CoreErrorInfo, so the caller
            // can see a failure.
            return SysCodesService.Save(item);
        }

        public DataGroupItem NewCustomDataGroup()
        {
            return SysCodesService.NewCustomDataGroup();
        }

        public MappingDatagroups GetMappingDatagroups()
        {
            return SysCodesService.GetMappingDatagroups();
        }

        public Units GetUnitsConversion()
        {
            // Unit conversions come from the units repository obtained through IdentityService,
            // not from SysCodesService, even though saving a UnitsItem goes through
            // SysCodesService.
            return IdentityService.Repository<IUnitsRepository>().GetUnitsConversion();
        }

        public CoreErrorInfo SaveUnitsItem(UnitsItem item)
        {
            return SysCodesService.Save(item);
        }
        public Result<SysCodeInfo> RepresentsSysCode(string propertyPath)
        {
            // Returns a Result, so a property path that is not a sys code can be reported as a
            // failure instead of an exception.
            return SysCodesService.RepresentsSysCode(propertyPath);
        }

        /// <summary>
        /// Same pattern as SysCodesService: the profile members below read the field through this
        /// property.
        /// </summary>
        public ISysProfileService SysProfileService => sysProfileService;

        public List<string> GetSysProfile()
        {
            return SysProfileService.GetSysProfile();
        }

        public RegionProfiles LoadRegionProfiles()
        {
            return SysProfileService.LoadRegionProfiles();
        }

        public RegionProfile LoadRegionProfileByPrimaryKey(Guid profileID)
        {
            return SysProfileService.LoadRegionProfileByPrimaryKey(profileID);
        }


        public string GetSysSettingsParameterValue(SysSettingsParameter parameter)
        {
            // Settings values travel as strings in both directions. Any parsing into typed values
            // is up to the caller.
            return SysSettingsService.GetParameterValue(parameter);
        }

        public string GetDefaultLanguage()
        {
           return SysSettingsService.GetDefaultLanguage();
        }

        public Guid? ReadCustomerId()
        {
            // The customer id comes from application settings here, not from the database. A
            // missing value, or one that Guid.TryParse rejects, such as "abc", gives null instead
            // of an exception.
            if (Guid.TryParse(AppSettings.CustomerId, out var customerId))
            {
                return customerId;
            }

            return null;
        }

        public Guid? ReadCustomerIdFromDatabase()
        {
            // Reads the database copy through ApplicationBehaviourService, so it can differ from
            // the value ReadCustomerId takes from application settings.
            return ApplicationBehaviourService.ReadCustomerIdFromDatabase();
        }

        public CoreErrorInfo SaveSysSettingsParameterValue(SysSettingsParameter parameter, string parameterValue)
        {
           return SysSettingsService.SaveParameterValue(parameter, parameterValue);
        }

        public IEnumerable<CustomQuery> LoadCustomQueries()
        {
            // Makes the same call as LoadAllCustomQueries below, so the two methods return the
            // same data.
            return SysSettingsService.LoadAllCustomQueries();
        }

        public CustomQueries GetCustomQueriesByType(CustomQueryType queryType)
        {
            // The queries are filtered by type in SysSettingsService and returned as a
            // CustomQueries collection rather than a bare enumerable.
            return SysSettingsService.GetCustomQueriesByType(queryType);
        }
        public CoreErrorInfo DeleteCustomQuery(Guid customQueryID)
        {
           return SysSettingsService.DeleteCustomQuery(customQueryID);
        }

        public CoreErrorInfo SaveCustomQuery(CustomQuery customQuery)
        {
            return SysSettingsService.SaveCustomQuery(customQuery);
        }

        public IEnumerable<CustomQuery> LoadAllCustomQueries()
        {
            return SysSettingsService.LoadAllCustomQueries();
        }

        public SysSettings LoadSystemSettings()
        {
            return SysSettingsService.LoadSysSettings();
        }

        public CoreErrorInfo SaveNotificationSettings(IEnumerable<SystemEmailNotification> notifications)
        {
            // The whole set of notifications is passed in one call. How existing entries not in
            // the set are treated is decided by SysSettingsService.
            return SysSettingsService.SaveNotificationSettings(notifications);
        }

        public List<SystemEmailNotification> GetAllEmailNotifications()
        {
            return SysSettingsService.GetAllEmailNotifications();
        }

        public bool IsFeatureHidden(Features feature)
        {
            return SysSettingsService.IsFeatureHidden(feature);
        }

        public bool CompressFileData(string compressTable)
        {
            // The table to compress is named by a string that is passed through unchecked. The
            // bool comes straight from SysSettingsService.
            return SysSettingsService.CompressFileData(compressTable);
        }

        public bool DeCompressFileData(string decompressTable)
        {
            return SysSettingsService.DeCompressFileData(decompressTable);
        }

        /// <summary>
        /// The ??= operator creates the reader on first access and stores it in _moduleInfoReader,
        /// so later calls reuse that instance.
        /// </summary>
        internal ModuleInfoReader ModuleInfoReader => _moduleInfoReader ??= new ModuleInfoReader();

        public ModuleInfo ReadServerModuleInfos(string assemblyName)
        {
            // The given assembly name goes to the reader's ReadClientModuleInfos method, and its
            // ModuleInfo is returned unchanged.
            return ModuleInfoReader.ReadClientModuleInfos(assemblyName);
        }

        #region ScriptCheckout

        public Result<ScriptCheckoutInfos> LoadScriptCheckoutInformation()
        {
            try
            {
                // The dynamic entities assembly is fetched first because its simple name, from
                // GetName().Name, is put into the result.
                var dynamicEntitiesAssembly = _dynamicEntitiesService.GetDynamicEntityAssembly();
                var dynamicEntitiesDllName = dynamicEntitiesAssembly.GetName().Name;
                // The binaries path is the folder of the assembly this code runs in, taken from
                // its Location, not the folder of the dynamic entities assembly.
                var leegooBinariesPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                // The local assembly cache folder from SpecialFolderHelper becomes the checkout
                // base path.
                var scriptCheckoutLocalAssemblyCache = SpecialFolderHelper.ScriptCheckoutLocalAssemblyCache;

                // UseWpf is the string "true" and TargetFramework is a fixed moniker, written as
                // text and not taken from the running process. The null-forgiving operators only
                // silence compiler warnings, so a null name or directory would still reach the
                // returned object.
                return new ScriptCheckoutInfos
                {
                    UseWpf = "true",
                    TargetFramework = "net10.0-windows",
                    LeegooBinariesPath = leegooBinariesPath,
                    DynamicEntitiesDLLName = dynamicEntitiesDllName!,
                    DynamicEntitiesDLLPath = Path.GetDirectoryName(
                        _dynamicEntitiesService
                            .GetAssemblyFileName(true))!,
                    ScriptCheckoutBasePath = scriptCheckoutLocalAssemblyCache
                };
            }
            catch (Exception e)
            {
                // The exception is returned as the method's Result, relying on an implicit
                // conversion. Callers therefore get an unsuccessful result, not a thrown
                // exception, when any of the lookups above fail.
                return e;
            }
        }

        #endregion ScriptCheckout

        public SystemViewSchemas LoadSystemViewSchemaHeaders()
        {
            // The parameterless overload passes no schema type, while the next overload narrows
            // the headers to one ViewSchemaTypes value.
            return SystemViewsService.LoadSystemViewSchemaHeaders();
        }

        public SystemViewSchemas LoadSystemViewSchemaHeaders(ViewSchemaTypes type)
        {
            return SystemViewsService.LoadSystemViewSchemaHeaders(type);
        }

        public SystemViewSchema NewSystemViewSchema()
        {
            return SystemViewsService.NewSystemViewSchema();
        }

        public CoreErrorInfo SaveSystemViewSchema(SystemViewSchema item)
        {
            return SystemViewsService.SaveSystemViewSchema(item);
        }

        public CoreErrorInfo DeleteSystemViewSchema(Guid ID)
        {
            return SystemViewsService.DeleteSystemViewSchema(ID);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.SystemViews LoadSystemViewsByHeaderID(Guid headerID)
        {
            return SystemViewsService.LoadSystemViewsByHeaderID(headerID);
        }

        public IList<SystemViewColumnTemplateItem> GetSystemViewColumnTemplates(string moduleName)
        {
            // Column templates are looked up by module name given as a string, while
            // GetDynamicColumns takes the ModuleName type.
            return SystemViewsService.GetSystemViewColumnTemplates(moduleName);
        }

        public IEnumerable<SystemViewColumnTemplateItem> GetAvailableFilterRelationItems()
        {
            return SystemViewsService.GetAvailableFilterRelationItems();
        }

        public CoreErrorInfo SaveSystemViews(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.SystemViews items)
        {
            return SystemViewsService.SaveSystemViews(items);
        }

        public SystemView NewSystemView(Guid headerID, ViewItem viewItem)
        {
            return SystemViewsService.NewSystemView(headerID, viewItem);
        }

        public CoreErrorInfo SaveSystemViewColumnTemplates(IList<SystemViewColumnTemplateItem> items)
        {
            return SystemViewsService.SaveSystemViewColumnTemplates(items);
        }

        public SystemViewColumnTemplateItem NewSystemViewColumnTemplate(string moduleName)
        {
            return SystemViewsService.NewSystemViewColumnTemplate(moduleName);
        }

        public IList<SystemViewColumnTemplateItem> ResetAvailableAttribute(string moduleName)
        {
            return SystemViewsService.ResetAvailableAttribute(moduleName);
        }

        public IList<ViewColumnDefinition> GetDynamicColumns(ModuleName moduleName, SystemViewName systemView)
        {
            // This overload returns a bare list. The overload below takes a parameter object and
            // wraps its columns in a Result and an ApplyQueryResult.
            return SystemViewsService.GetDynamicColumns(moduleName, systemView);
        }

        public Result<ApplyQueryResult<List<IViewColumnDefinition>>> GetDynamicColumns(
            LoadViewColumnsParameter loadViewColumnsParameter
        )
        {
            return SystemViewsService.GetDynamicColumns(loadViewColumnsParameter);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.SystemViews GetSystemViewDefaultColumns(ModuleName moduleName,SystemViewName systemViewName,Guid headerId, ViewItem viewItem)
        {
            // Builds the default column set for the given view and header. Whether it is stored is
            // left to SystemViewsService. SaveSystemViews is the call that persists views.
            return SystemViewsService.GetSystemViewDefaultColumns(moduleName, systemViewName, headerId, viewItem);
        }

        public CopySystemViewResponse CopySystemView(Guid oldHeaderID, Guid newHeaderID, string moduleName, string oldViewName, string newViewName)
        {
            // Both the old and the new header id, and both view names, are passed so
            // SystemViewsService can copy views from one header to the other.
            return SystemViewsService.CopySystemView(oldHeaderID, newHeaderID, moduleName, oldViewName, newViewName);
        }

        public SystemViewSchemaResponse CopySystemSchema(Guid headerID, string newName, string newType)
        {
            return SystemViewsService.CopySystemSchema(headerID, newName, newType);
        }

        public int GetLastNumberOfTitleLine()
        {
            return SystemViewsService.GetLastNumberOfTitleLine();
        }

        public bool ViewPositionExists(IList<string> fieldNames)
        {
            // The field names are passed as a list, and the service answers with one bool for the
            // whole list.
            return SystemViewsService.ViewPositionExists(fieldNames);
        }

        public Result<List<string>?> LoadViewNames(LoadViewNamesParameter parameter)
        {
            return SystemViewsService.LoadViewNames(parameter);
        }

        public byte[] GetTemplate(Guid templateId)
        {
            // The inventory item data is returned as Value directly. Unlike GetTemplateDataAsync,
            // a failure or a null payload is not mapped here.
            return TemplateInventoryService.GetInventoryItemData(new(templateId)).Value;
        }

        public byte[] GetCompressedTemplate(Guid templateId)
        {
            // Compressed template bytes come from TemplateService, not from the template inventory
            // service the neighbouring methods use.
            return TemplateService.GetCompressedTemplate(templateId);
        }

        public List<TemplateInfo> GetTemplateInfos()
        {
            // A null Value becomes an empty list, so callers never get null from this method.
            return TemplateInventoryService.GetInventoryItems().Value ?? new List<TemplateInfo>();
        }

        public TemplateInfo ImportTemplateToInventory(string filename, byte[]? fileData, Guid? category, out string errorMessage)
        {
            var result = TemplateInventoryService.ImportInventoryItem(new(filename, fileData, category));
            // errorMessage is null on success and holds ShortMessage on failure. result.Value is
            // returned in both cases.
            errorMessage = result.Successful ? null : result.ShortMessage;
            return result.Value;
        }

        /// <summary>
        /// Compatibility: preserve true/false + errorMessage semantics.
        /// </summary>
        public bool DeleteTemplateFromInventory(Guid templateId, out string errorMessage)
        {
            var result = TemplateInventoryService.DeleteInventoryItem(new(templateId));
            errorMessage = result.Successful ? null : result.ShortMessage;
            // Returns the Successful flag, so true always comes with a null errorMessage.
            return result.Successful;
        }

        public bool SetTemplateDescription(Guid templateId, string newDescription, out string errorMessage)
        {
            var result = TemplateInventoryService.SetInventoryItemDescription(new(templateId, newDescription));
            // Same mapping as the delete method: false comes with the result's ShortMessage, true
            // with null.
            errorMessage = result.Successful ? null : result.ShortMessage;
            return result.Successful;
        }

        public List<Guid> GetTemplateIdsWithHashCode(string hashCode)
        {
            // Value is returned without a fallback, whereas the async variant substitutes an empty
            // list.
            return TemplateInventoryService.GetInventoryItemIdsWithHashCode(new(hashCode)).Value;
        }

        public void SetTemplateCategory(Guid templateId, Guid? categoryId)
        {
            // The Result from the inventory service is dropped, so a caller of this void method
            // cannot tell whether the category was set.
            TemplateInventoryService.SetInventoryItemCategory(new(templateId, categoryId));
        }

        public List<TemplateInfo> GetTemplatesByCategory(Guid categoryId)
        {
            return TemplateInventoryService.GetInventoryItemsByCategory(new(categoryId)).Value ?? new List<TemplateInfo>();
        }

        public void SetTemplateCategory(List<Guid> templateIds, Guid? categoryId)
        {
            // The list overload also drops the service Result. The overload taking
            // SetTemplateCategoryParameter returns it.
            TemplateInventoryService.SetInventoryItemsCategory(new(templateIds, categoryId));
        }

        public Result SetTemplateCategory(SetTemplateCategoryParameter parameter)
        {
            // A null TemplateIDs becomes an empty list before the request is built, and a null
            // CategoryID is passed on as is.
            return TemplateInventoryService.SetInventoryItemsCategory(new(parameter.TemplateIDs ?? new List<Guid>(), parameter.CategoryID));
        }

        public Task<Result> SetTemplateCategoryAsync(SetTemplateCategoryParameter parameter)
        {
            // Same null handling as the synchronous version above. The task from the inventory
            // service is returned without awaiting it here.
            return TemplateInventoryService.SetInventoryItemsCategoryAsync(new(parameter.TemplateIDs ?? new List<Guid>(), parameter.CategoryID));
        }

        public Task<Result<List<TemplateInfo>>> GetTemplateInfosAsync()
        {
            return TemplateInventoryService.GetInventoryItemsAsync();
        }

        public async Task<Result<byte[]>> GetTemplateDataAsync(Guid templateId)
        {
            // ConfigureAwait(false) lets the rest of this method run without going back to the
            // captured synchronization context.
            var result = await TemplateInventoryService.GetInventoryItemDataAsync(new(templateId)).ConfigureAwait(false);
            // A successful result with a null Value becomes Ok with a zero-length array. A failure
            // becomes an Error that carries only the ShortMessage.
            return result.Successful ? new Ok<byte[]>(result.Value ?? Array.Empty<byte>()) : new Error<byte[]>(result.ShortMessage);
        }

        public Task<Result> DeleteTemplateFromInventoryAsync(Guid templateId)
        {
            return TemplateInventoryService.DeleteInventoryItemAsync(new(templateId));
        }

        public Task<Result> SetTemplateDescriptionAsync(Guid templateId, string newDescription)
        {
            return TemplateInventoryService.SetInventoryItemDescriptionAsync(new(templateId, newDescription));
        }

        public Task<Result<TemplateInfo>> ImportTemplateToInventoryAsync(string filename, byte[]? fileData, Guid? category)
        {
            return TemplateInventoryService.ImportInventoryItemAsync(new(filename, fileData, category));
        }

        public async Task<Result<List<Guid>>> GetTemplateIdsWithHashCodeAsync(string hashCode)
        {
            var result = await TemplateInventoryService.GetInventoryItemIdsWithHashCodeAsync(new(hashCode)).ConfigureAwait(false);
            // Same mapping as GetTemplateDataAsync: success with null Value gives an empty list,
            // and failure keeps only ShortMessage.
            return result.Successful ? new Ok<List<Guid>>(result.Value ?? new List<Guid>()) : new Error<List<Guid>>(result.ShortMessage);
        }

        public Task<Result<List<TemplateInfo>>> GetTemplatesByCategoryAsync(Guid categoryId)
        {
            return TemplateInventoryService.GetInventoryItemsByCategoryAsync(new(categoryId));
        }

        public Task<Result> EnsureConfiguratorTemplateCategoryTreeAsync()
        {
            // The task from the inventory service is returned directly. Whatever ensuring the
            // category tree involves happens inside that service.
            return TemplateInventoryService.EnsureConfiguratorTemplateCategoryTreeAsync();
        }

        public List<TemplateSet> LoadTemplateSets(string language)
        {
            // LoadTemplateSets filters by one argument at a time: this wrapper passes a language
            // and a null set id.
            return TemplateService.LoadTemplateSets(language, null);
        }

        public List<TemplateSet> LoadTemplateSet(Guid templateSetHeaderID)
        {
            // Here the language is null and the header id is set, so the lookup is by id. The
            // result is still a list, not a single set.
            return TemplateService.LoadTemplateSets(null, templateSetHeaderID);
        }

        public bool SaveTemplateSet(TemplateSet set, string language)
        {
            // The language is passed with the set so TemplateService can store language-dependent
            // text. The bool is its success flag.
            return TemplateService.SaveTemplateSet(set, language);
        }

        public List<Template> LoadAllTemplateInfos(string language)
        {
            return TemplateService.LoadAllTemplates(language);
        }

        public List<TemplateInfo> LoadTemplateInfos(Guid setId)
        {
            return TemplateService.LoadTemplateInfos(setId);
        }

        public CoreErrorInfo DeleteTemplateSet(Guid setId)
        {
            // Delegates to TemplateService.DeleteTxTemplateSet, whose CoreErrorInfo carries any
            // failure.
            return TemplateService.DeleteTxTemplateSet(setId);
        }

        public List<SetDescriptionHelperClass> LoadAllRemarksForSet(Guid setId)
        {
            return TemplateService.LoadAllRemarksForSet(setId);
        }

        public List<SetDescriptionHelperClass> LoadAllRemarksForSetEntry(Guid setId, Guid templateId)
        {
            // Narrows the remarks to one template inside the set, while LoadAllRemarksForSet
            // returns the remarks for the whole set.
            return TemplateService.LoadAllRemarksForSetEntry(setId, templateId);
        }

        public OperationResult SaveRemarkTranslations(List<SetDescriptionHelperClass> remarks, Guid setId)
        {
            // The set id is passed apart from the remark list, so the remarks are saved against
            // that set.
            return TemplateService.SaveRemarkTranslations(remarks, setId);
        }

        #region Translation

        public bool ExportTranslationManagerElements(List<TranslationManagerElementsClass> selectedElements, TranslationManagerExportParameterClass translationManagerExportParameterClass)
        {
            // The translation members hand their arguments unchanged to _translationManagerHelper
            // and return its result.
            return _translationManagerHelper.ExportTranslationManagerElements(selectedElements, translationManagerExportParameterClass);
        }

        public List<string> ImportTranslationManagerElements(SysCodes sysCodes)
        {
            // The list of strings returned by the helper is passed back to the caller as is.
            return _translationManagerHelper.ImportTranslationManagerElements(sysCodes);
        }

        public Dictionary<string, TranslationManagerElementsClass> LoadTranslationManagerElementsClass(
            TranslationManagerElementParameterClass translatioManagerElementParameterClass)
        {
            // The result is keyed by string, as built by the helper from the given parameter
            // object.
            return _translationManagerHelper.LoadTranslationManagerElementsClass(
                translatioManagerElementParameterClass);
        }

        #endregion Translation
    }
}
