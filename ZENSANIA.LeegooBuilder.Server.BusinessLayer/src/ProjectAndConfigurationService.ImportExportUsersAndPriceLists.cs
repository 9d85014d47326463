using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.MailSender;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Calculation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using System.Threading.Tasks;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Images;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.DataTransferObjects.Database;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.LanguageCustomTable;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public partial class ProjectAndConfigurationService : ServiceBase, IProjectAndConfigurationService
    {
        /// <summary>
        /// Global attributes are handled by a static helper rather than an injected service.
        /// </summary>
        public GlobalAttributes LoadGlobalAttributes(ConfigurationItem configurationItem)
            => GlobalAttributesService.LoadGlobalAttributes(configurationItem);

        /// <summary>
        /// Unlike the per-item overload, this call needs the proposal service to collect attributes
        /// across all items.
        /// </summary>
        public GlobalAttributes LoadAllGlobalAttributes()
            => GlobalAttributesService.LoadAllGlobalAttributes(proposalService);

        public CoreErrorInfo SaveGlobalAttributes(IList<GlobalAttribute> globalAttributes)
            => GlobalAttributesService.SaveGlobalAttributes(globalAttributes);

        #region ProductInfos

        public List<ContainerProductInfo> LoadProductInfosWithGlobalAttributes(Guid internalProposalId,
            List<Guid> internalElementIDs) =>
            ProposalService.LoadProductInfosWithGlobalAttributes(internalProposalId, internalElementIDs);

        #endregion
        #region Images

        /// <summary>
        /// Gets the image service.
        /// </summary>
        // declared in another part: public IImageService ImageService { get; }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <param name="imageId">The image id.</param>
        public ImageContainer GetImage(Guid imageId)
            => ImageService.GetImage(imageId);

        /// <summary>
        /// Gets the image. Container is designed to fit best to minimum size in the VisualisationEditor.
        /// </summary>
        /// <param name="imageId">The image id.</param>
        public ImageContainer GetCompressedImage(Guid imageId)
            => ImageService.GetCompressedImage(imageId);

        /// <summary>
        /// Gets the thumbnail of the image.
        /// </summary>
        /// <param name="imageId">The image id.</param>
        /// <param name="size">The size.</param>
        public ImageContainer GetImageThumbnail(Guid imageId, Size size)
            => ImageService.GetImageThumbnail(imageId, size);

        /// <summary>
        /// Gets the image infos.
        /// </summary>
        public List<ImageInfo> GetImageInfos()
            => ImageService.GetImageInfos();

        /// <summary>
        /// Imports the image to inventory.
        /// </summary>
        /// <param name="newImage">The new image.</param>
        /// <param name="errorMessage">The error message id.</param>
        public Guid ImportImageToInventory(ImageContainer newImage, out TermIdParameterInfo errorMessage)
            => ImageService.ImportImageToInventory(newImage, out errorMessage);

        /// <summary>
        /// Gets the image container.
        /// </summary>
        /// <param name="ImageId">The image id.</param>
        /// <returns>ImageContainer.</returns>
        public ImageContainer GetImageContainer(Guid ImageId)
            => ImageService.GetImage(ImageId);

        /// <summary>
        /// Deletes the image from inventory.
        /// </summary>
        /// <param name="imageId">The image id.</param>
        /// <param name="errorMessage">The error message id.</param>
        public bool DeleteImageFromInventory(Guid imageId, out TermIdParameterInfo errorMessage)
            => ImageService.DeleteImageFromInventory(imageId, out errorMessage);

        /// <summary>
        /// Rotates the image.
        /// </summary>
        /// <param name="imageId">The image to rotate.</param>
        /// <param name="angle">The angle.</param>
        /// <param name="errorMessage">The error message id.</param>
        public ImageContainer RotateImage(Guid imageId, int angle, out TermIdParameterInfo errorMessage)
            => ImageService.RotateImage(imageId, angle, out errorMessage);

        /// <summary>
        /// Sets the description of the image with the given image id to the new value.
        /// </summary>
        /// <param name="imageId">The image id.</param>
        /// <param name="newDescription">The new description.</param>
        /// <param name="errorMessage">The error message id.</param>
        public bool SetImageDescription(Guid imageId, string newDescription, out TermIdParameterInfo errorMessage)
            => ImageService.SetDescription(imageId, newDescription, out errorMessage);

        /// <summary>
        /// Sets the category of the image with the given image id to the new value.
        /// </summary>
        /// <param name="imageIds">The image ids.</param>
        /// <param name="category">The category.</param>
        /// <param name="errorMessage">The error message id.</param>
        public bool SetImageCategory(List<Guid> imageIds, Guid category, out TermIdParameterInfo errorMessage)
            => ImageService.SetCategory(imageIds, category, out errorMessage);

        /// <summary>
        /// Get imageIds via image hashcode.
        /// </summary>
        /// <param name="hashCode">The hash code.</param>
        public List<Guid> GetImageIdsWithHashCode(string hashCode)
            => ImageService.GetImageIdsWithHashCode(hashCode);

        /// <summary>
        /// Gets the image infos by the specified description.
        /// </summary>
        /// <param name="description">Description of the image.</param>
        public List<ImageInfo> GetImageInfos(string description)
            => ImageService.GetImageInfos(description);

        public ImageInfo GetImageInfo(Guid imageID) =>
            ImageService.GetImageInfo(imageID);

        #endregion Images

        #region ImportExport  
        
        /// <summary>
        /// Exposes the injected import/export service; every import and export method below
        /// delegates to it unchanged.
        /// </summary>
        public IImportExportService ImportExportService => _importExportService;

        public OperationResult ExportDatabase(ExportDatabaseParameters parameter)
            => ImportExportService.ExportDatabase(parameter);

        public Task<Result<ImportProposalReturnParameter>>

            ImportProposalsAsync(ImportProposalParameters parameters)
            => ImportExportService.ImportProposalsAsync(parameters);

        public Task<Result<CheckIfProposalsExistReturnParameters>> CheckIfProposalsExist(
            CheckIfProposalsExistParameters checkIfProposalsExistParameters)
            => ImportExportService.CheckIfProposalsExistAsync(checkIfProposalsExistParameters);

        /// <summary>
        /// Gets the key for the archive.
        /// </summary>
        public Task<Result<byte[]>>

            GetKeyForArchive()
            => ImportExportService.GetKeyForArchive();

        /// <summary>
        /// Exports the proposals.
        /// </summary>
        /// <param name="parameters">The export parameters.</param>
        public Task<Result<ExportResult>>

            ExportProposalAsync(ExportProposalParameters parameters)
            => ImportExportService.ExportProposalAsync(parameters);

        /// <summary>
        /// Exports the customisation texts.
        /// </summary>
        /// <param name="returnParameter">The return parameter.</param>
        public byte[] ExportCustomisationTexts(out ExportCustomisationReturnParameter returnParameter)
            => ImportExportService.ExportCustomisationTexts(out returnParameter);

        /// <summary>
        /// Imports the customisation texts.
        /// </summary>
        /// <param name="importFile">The import file.</param>
        public ImportCustomisationReturnParameter ImportCustomisationTexts(byte[] importFile)
            => ImportExportService.ImportCustomisationTexts(importFile);

        /// <summary>
        /// Exports the selected script.
        /// </summary>
        /// <param name="scriptsParameter">The scripts parameter.</param>
        /// <param name="scriptReturnParameter">The script return parameter.</param>
        public OperationResult ExportSelectedScript(ExportScriptsParameter scriptsParameter,
            out ExportScriptsReturnParameter scriptReturnParameter)
        {
            return ImportExportService.ExportScripts(scriptsParameter, out scriptReturnParameter);
        }

        /// <summary>
        /// Export all scripts as file.
        /// </summary>
        /// <param name="scriptsParameter">The scripts parameter.</param>
        /// <param name="scriptsReturnParameter">The export scripts parameter.</param>
        /// <returns>Success of action.</returns>
        public OperationResult BulkExportScripts(BulkExportScriptsParameter scriptsParameter,
            out BulkExportScriptsReturnParameter scriptsReturnParameter)
        {
            return ImportExportService.BulkExportScripts(scriptsParameter, out scriptsReturnParameter);
        }

        /// <summary>
        /// Imports the scripts.
        /// </summary>
        /// <param name="scriptsParameter">The import scripts parameter.</param>
        /// <param name="scriptsReturnParameter">The script list.</param>
        /// <returns>Success of action.</returns>
        public OperationResult BulkImportScripts(BulkImportScriptsParameter scriptsParameter,
            out BulkImportScriptsReturnParameter scriptsReturnParameter)
        {
            return ImportExportService.BulkImportScripts(scriptsParameter, out scriptsReturnParameter);
        }

        /// <summary>
        /// Parses the import file, to gets the informations.
        /// </summary>
        /// <param name="scriptsParameter">The import scripts parameter.</param>
        /// <param name="scriptsReturnParameter">The script list.</param>
        /// <returns>Success of operation.</returns>
        public OperationResult ParseBulkImportScripts(ParseBulkImportScriptsParameter scriptsParameter,
            out ParseBulkImportScriptsReturnParameter scriptsReturnParameter)
        {
            return ImportExportService.ParseBulkImportScripts(scriptsParameter, out scriptsReturnParameter);
        }

        /// <summary>
        /// Processes the script export file.
        /// </summary>
        /// <param name="phaseScriptExportFileParameter">The phase parameter.</param>
        /// <param name="phaseScriptExportFileReturnParameter">The return parameter.</param>
        public OperationResult PhaseScriptExportFile(
            PhaseScriptExportFileParameter phaseScriptExportFileParameter,
            out PhaseScriptExportFileReturnParameter phaseScriptExportFileReturnParameter)
        {
            return ImportExportService.PhaseScriptExportFile(phaseScriptExportFileParameter,
                out phaseScriptExportFileReturnParameter);
        }

        /// <summary>
        /// Imports the scripts.
        /// </summary>
        /// <param name="importScriptsParameter">The import scripts parameter.</param>
        /// <param name="importScriptsReturnParameter">The import scripts return parameter.</param>
        /// <returns>Success of action.</returns>
        public OperationResult ImportScripts(ImportScriptsParameter importScriptsParameter,
            out ImportScriptsReturnParameter importScriptsReturnParameter)
            => ImportExportService.ImportScripts(importScriptsParameter, out importScriptsReturnParameter);

        public ConfiguratorMaintenanceImportInfo ImportConfiguratorMaintenanceDataFromFile(byte[] fileData)
        {
            return ImportExportService.ImportConfiguratorMaintenanceDataFromFile(fileData);
        }

        public ConfiguratorMaintenanceImportInfo ExportConfiguratorTranslations(
            ConfiguratorTranslationSettings configuratorTranslationSettings)
        {
            return ImportExportService.ExportConfiguratorTranslations(configuratorTranslationSettings);
        }

        public ConfiguratorMaintenanceImportInfo ImportConfiguratorTranslations(byte[] fileData)
        {
            return ImportExportService.ImportConfiguratorTranslations(fileData);
        }

        #endregion ImportExport


        #region LanguageCustomTable

        public LanguageCustomTableService LanguageCustomTableService
        {
            get
            {
                // Lazily created on first access with the current IdentityService and cached
                // afterwards. Creation is not synchronised, so concurrent first calls may each
                // create an instance, and the last assignment wins.
                if (languageCustomTableService == null)
                {
                    languageCustomTableService = new LanguageCustomTableService(IdentityService);
                }

                return languageCustomTableService;
            }
        }

        public LanguageCustomTableHeaderItem GetLanguageCustomTableHeader(string termID)
        {
            return LanguageCustomTableService.GetLanguageCustomTableHeader(termID);
        }

        public LanguageCustomTableHeaderItem NewLanguageCustomTableHeader()
        {
            return LanguageCustomTableService.NewLanguageCustomTableHeader();
        }

        public LanguageCustomTableEntry GetLanguageCustomTableEntry(string termID, string language)
        {
            return LanguageCustomTableService.GetEntry(termID, language);
        }

        public LanguageCustomTableEntry NewLanguageCustomTableEntry(Guid headerID)
        {
            return LanguageCustomTableService.NewLanguageCustomTableEntry(headerID);
        }

        public CoreErrorInfo SaveLanguageCustomTableHeaderItem(LanguageCustomTableHeaderItem item)
        {
            return LanguageCustomTableService.SaveLanguageCustomTableHeaderItem(item);
        }

        #endregion LanguageCustomTable

        #region LBUsers

        /// <summary>
        /// Gets the LB users service.
        /// </summary>
        /// <value>The LB users service.</value>
        // declared in another part: public ILBUsersService LBUsersService { get; }

        /// <summary>
        /// Deletes the LB user group.
        /// </summary>
        /// <param name="groupID">The group identifier.</param>
        public CoreErrorInfo DeleteLBUserGroup(Guid groupID)
        {
            return LBUsersService.DeleteLBUserGroup(groupID);
        }

        /// <summary>
        /// Gets the active user infos.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public Result<GetActiveUserInfosResult> GetActiveUserInfos(GetActiveUserInfosParameter parameter)
        {
            return LBUsersService.GetActiveUserInfos(parameter);
        }


        public MailSenderConfiguration GetMailSenderConfigurationFromUser(LBUser lbUser)
        {
            return LBUsersService.GetMailSenderConfigurationFromUser(lbUser);
        }

        /// <summary>
        /// Gets the members of own usergroups.
        /// </summary>
        /// <param name="currentUserID">The current user identifier.</param>
        public List<Guid> GetMembersOfOwnUsergroups(Guid currentUserID)
        {
            return LBUsersService.GetMembersOfOwnUsergroups(currentUserID);
        }

        /// <summary>
        /// Gets the person of current LB user.
        /// </summary>
        public PersonItem GetPersonOfCurrentLBUser()
        {
            return LBUsersService.GetPersonOfCurrentLBUser();
        }

        /// <summary>
        /// Gets the user assigned groups.
        /// </summary>
        /// <param name="currentUserID">The current user identifier.</param>
        public List<Guid> GetUserAssignedGroups(Guid currentUserID)
        {
            return LBUsersService.GetUserAssignedGroups(currentUserID);
        }

        /// <summary>
        /// Gets the user groups.
        /// </summary>
        public LBUsergroups GetUserGroups()
        {
            return LBUsersService.GetUserGroups();
        }


        /// <summary>
        /// Loads all the user infos.
        /// </summary>
        public LBUserInfos LoadAllLBUserInfos()
        {
            return LBUsersService.LoadAllLBUserInfos();
        }

        /// <summary>
        /// Loads all the user ids with the full name.
        /// </summary>
        public Dictionary<Guid, string> LoadAllUserIdsWithFullNames()
        {
            return LBUsersService.LoadAllUserIdsWithFullNames();
        }

        /// <summary>
        /// Loads the LB users.
        /// </summary>
        public LBUsers LoadLBUsers()
        {
            return LBUsersService.LoadLBUsers();
        }

        /// <summary>
        /// Gets a new LB user.group instance.
        /// </summary>
        public LBUsergroup NewLBUserGroup()
        {
            return LBUsersService.NewLBUserGroup();
        }

        public CoreErrorInfo ReloadLbUser(LBUser lbUser)
        {
            return LBUsersService.ReloadLbUser(lbUser);
        }       

        /// <summary>
        /// Saves the LB user.
        /// </summary>
        /// <param name="item">The item.</param>
        public CoreErrorInfo SaveLBUser(LBUser item)
        {

            // The user is saved before the program event is raised. The event is raised even when
            // the returned CoreErrorInfo reports a failure, and the event's return arguments are
            // discarded.
            var result = LBUsersService.SaveLBUser(item);
            
            var userChangedArgs = new UserChangedArgs(item);
            UserChangedReturnArgs userChangedReturnA;

            // The event runs after the save, so handlers see the item as it was passed in. The
            // result of the save, not of the event, is returned to the caller.
            ProgramEventService.UserChanged(userChangedArgs, out userChangedReturnA);
            
            return result;
        }

        /// <summary>
        /// Saves the LB user group.
        /// </summary>
        /// <param name="item">The item.</param>
        public CoreErrorInfo SaveLBUserGroup(LBUsergroup item)
        {
            return LBUsersService.SaveLBUserGroup(item);
        }

        public CoreErrorInfo SaveMailSenderConfigurationForUser(LBUser lbUser, MailSenderConfiguration mailSenderConfiguration)
        {
            return LBUsersService.SaveMailSenderConfigurationForUser(lbUser, mailSenderConfiguration);
        }

        /// <summary>
        /// Sets the default user settings.
        /// </summary>
        /// <param name="userID">The user identifier.</param>
        /// <param name="specifiedView">The specified view.</param>
        /// <param name="errorMessage">The error message.</param>
        public void SetDefaultUserSettings(Guid? userID, string specifiedView, out string errorMessage)
        {
            LBUsersService.SetDefaultUserSettings(userID, specifiedView, out errorMessage);
        }

        /// <summary>
        /// Sets the login language for current user.
        /// </summary>
        /// <param name="loginLanguage">The login language.</param>
        public CoreErrorInfo SetLoginLanguageForCurrentUser(string loginLanguage)
        {
            return LBUsersService.SetLoginLanguageForCurrentUser(loginLanguage);
        }

        /// <summary>
        /// Sets the profile for current user.
        /// </summary>
        /// <param name="profileName">Name of the profile.</param>
        public CoreErrorInfo SetProfileForCurrentUser(string profileName)
        {
            return LBUsersService.SetProfileForCurrentUser(profileName);
        }

        /// <summary>
        /// Loads the system user role.
        /// </summary>
        /// <returns>A result containing the List of system user roles.</returns>
        public Result<List<SystemUserRoleParameter>> LoadSystemUserRoles()
        {
            return LBUsersService.LoadSystemUserRoles();
        }

        /// <summary>
        /// Saves the system user role.
        /// </summary>
        /// <param name="systemUserRoleParameter">The container of userAccessRole</param>
        /// <returns>A Result containing a  message that describes if the saving was successful.</returns>
        public Result SaveSystemUserRole(SystemUserRoleParameter systemUserRoleParameter)
        {
            return LBUsersService.SaveSystemUserRole(systemUserRoleParameter);
        }

        public Result CheckUsageOfUserAccessRole(int? userAccessRole)
        {
            return LBUsersService.CheckUsageOfUserAccessRole(userAccessRole);
        }

        #endregion LBUsers

        #region LocalAttributes

        public ILocalAttributesService LocalAttributesService => _localAttributeService;

        /// <summary>
        /// Loads all attributes.
        /// </summary>
        /// <param name="configurationItem">The configuration item.</param>
        public LocalAttributes LoadAttributes(ConfigurationItem configurationItem)
        {
            // The attributes are loaded into the configuration item itself; the returned value is
            // the item's LocalAttributes property after that load, not a separate copy made here.
            ProposalService.LoadAttributes(configurationItem);
            return configurationItem.LocalAttributes;
        }

        /// <summary>
        /// Loads the attributes.
        /// </summary>
        /// <param name="configurationItem">The configuration item.</param>
        public LocalAttributes LoadLocalAttributes(ConfigurationItem configurationItem)
        {
            // Same pattern as LoadAttributes: the item is filled in place and then its
            // LocalAttributes property is returned.
            ProposalService.LoadLocalAttributes(configurationItem);
            return configurationItem.LocalAttributes;
        }

        /// <summary>
        /// Gets all local attributes of a component
        /// </summary>
        public List<LocalAttributeInfo> GetLocalAttributes(Guid componentId,
            Guid internalElementId, string language) => LocalAttributesService.GetLocalAttributes(componentId,
            internalElementId, language);

        /// <summary>
        /// Gets all local attributes for all configuration items ordered by internalElementId.
        /// </summary>
        /// <param name="localAttributeNames">The local attribute names to filter for.</param>
        /// <returns> Returns a Dictionary with the InternalElementId of the configuration item as a key and a IList of LocalAttributeInfos.</returns>
        public Dictionary<Guid, IList<LocalAttributeInfo>>
            GetLocalAttributeForAllConfigurationItems(List<string> localAttributeNames, Guid internalProposalId,
                string language)
        {
            // Returns null rather than an empty dictionary when no proposal is loaded or no
            // attribute names are given, so callers must check for null. A null name list throws
            // here, because Any is called on it.
            if (ProposalService.CurrentProposal == null || !localAttributeNames.Any())
            {
                return null;
            }

            return LocalAttributesService.GetLocalAttributeForAllConfigurationItems(ProposalService,
                internalProposalId, localAttributeNames, language);
        }

        /// <summary>
        /// Gets all local attributes for a branch of configuration.
        /// </summary>
        /// <param name="configurationItem">The configuration item for which the local attributes for the the subordinate branch shall be returned.</param>
        /// <param name="localAttributeNames">The local attribute names to filter for (can be empty to get all).</param>
        /// <returns> Returns a Dictionary with the configurationItemID as a key and IList of LocalAttributeInfos.</returns>
        public Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributesForConfigurationItemBranch(
            ConfigurationItem configurationItem, List<string> localAttributeNames) =>
            LocalAttributesService.GetLocalAttributesForConfigurationItemBranch(ProposalService,
                configurationItem, localAttributeNames);

        /// <summary>
        /// Gets all local attributes for a list of configuration items.
        /// </summary>
        /// <param name="configurationItems">The configuration item for which the local attributes for the the subordinate branch shall be returned.</param>
        /// <param name="localAttributeNames">The local attribute names to filter for (can be empty to get all).</param>
        /// <returns>Returns a Dictionary with the configurationItemID as a key and List of LocalAttributeInfos.</returns>
        public Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributesForConfigurationItems(
            List<ConfigurationItem> configurationItems,
            List<string> localAttributeNames)
        {
            // The proposal id is taken from the first item only, so every item is assumed to
            // belong to the same proposal. An empty list makes First throw
            // InvalidOperationException, and a first item without a proposal id makes .Value throw
            // InvalidOperationException.
            var internalProposalId = configurationItems.First().InternalProposalID.Value;

            // Items without an internal element id are left out of the lookup. When several items
            // share a ComponentID, the first item with an element id is used for that component.
            var elementCompIds = configurationItems
                .Where(item => item.InternalElementID.HasValue)
                .GroupBy(item => item.ComponentID)
                .ToDictionary(group => group.Key, group => group.First().InternalElementID.Value);

            // The name list is passed on unchanged; an empty list means all attributes, as stated
            // for the branch variant.
            return LocalAttributesService.GetLocalAttributesForConfigurationItems(ProposalService,
                internalProposalId, localAttributeNames, elementCompIds);
        }

        /// <summary>
        /// Sets the local attribute.
        /// </summary>
        /// <param name="componentId">The component identifier.</param>
        /// <param name="localAttributeInfo">The local attribute information.</param>
        public CoreErrorInfo SetLocalAttribute(Guid componentId, LocalAttributeInfo localAttributeInfo)
            => LocalAttributesService.SetLocalAttribute(ProposalService, ProposalService.CurrentProposal.InternalProposalID, componentId,
                localAttributeInfo);

        /// <summary>
        /// Sets all LocalAttributes
        /// </summary>
        /// <param name="localAttributeInfos">Contains the InternalElementIds as a key and a List of LocalAttributeInfos for the element as a value.</param>
        public void SetLocalAttributes(
            Dictionary<Guid, IList<LocalAttributeInfo>> localAttributeInfos)
        {
            LocalAttributesService.SetLocalAttributes(ProposalService, localAttributeInfos);
        }

        #endregion LocalAttributes

        #region MaterialListService

        /// <summary>
        /// Gets the material list service.
        /// </summary>
        // declared in another part: public IMaterialListService MaterialListService { get; }

        /// <summary>
        /// Loads the element material item infos. Helper method for MaterialListService.LoadElementMaterialItemInfos.
        /// </summary>
        /// <param name="internalElementID">The internal element identifier.</param>
        [Obsolete("Use LoadMaterialItemInfosForElementCalculationData instead")]
        public IEnumerable<MaterialItemInfo> LoadElementMaterialItemInfos(Guid internalElementID)
        {
            return MaterialListService.LoadElementMaterialItemInfos(internalElementID);
        }

        /// <summary>
        /// Loads the calculation data material item infos. Helper method for MaterialListService.LoadMaterialItemInfosForElementCalculationData.
        /// </summary>
        public Result<List<MaterialItemInfo>> LoadMaterialItemInfosForElementCalculationData(
            Guid elementCalculationDataID)
        {
            return MaterialListService.LoadMaterialItemInfosForElementCalculationData(elementCalculationDataID);
        }

        /// <summary>
        /// Saves the element material item infos. Helper method for MaterialListService.SaveElementMaterialItemInfos.
        /// </summary>
        /// <param name="internalElementID">The internal element identifier.</param>
        /// <param name="materialItemInfos">The material item infos.</param>
        [Obsolete("Use SaveMaterialItemInfosForElementCalculationData instead")]
        public CoreErrorInfo SaveElementMaterialItemInfos(Guid internalElementID, List<MaterialItemInfo> materialItemInfos)
        {
            return MaterialListService.SaveElementMaterialItemInfos(internalElementID, materialItemInfos);
        }

        /// <summary>
        /// Saves the material list. Helper method for MaterialListService.SaveMaterialItemInfosForElementCalculationData.
        /// </summary>
        public Result SaveMaterialItemInfosForElementCalculationData(Guid elementCalculationDataID,
            List<MaterialItemInfo> materialItemInfos)
        {
            return MaterialListService.SaveMaterialItemInfosForElementCalculationData(elementCalculationDataID,
                materialItemInfos);
        }

        /// <summary>
        /// Determines whether [has element any material list].
        /// </summary>
        /// <param name="internalElementID">The internal element identifier.</param>
        public Result<bool> HasElementAnyMaterialList(Guid internalElementID)
        {
            return MaterialListService.HasElementAnyMaterialList(internalElementID);
        }

        /// <summary>
        /// Applies the material list to element. Helper method for MaterialListService.ApplyMaterialListToCalculationData
        /// </summary>
        /// <param name="applyMaterialListSettings">The setting parameter.</param>
        public Result ApplyMaterialListToCalculationData(ApplyMaterialListSettings applyMaterialListSettings)
        {
            // The null-conditional passes null when no proposal service or no current proposal is
            // set, instead of throwing here.
            return MaterialListService.ApplyMaterialListToCalculationData(applyMaterialListSettings,
                ProposalService?.CurrentProposal);
        }

        /// <summary>
        /// Loads the component material item infos. Helper method for MaterialListService.LoadComponentMaterialItemInfos.
        /// </summary>
        /// <param name="componentID">The component identifier.</param>
        public Result<List<MaterialItemInfo>> LoadComponentMaterialItemInfos(Guid componentID)
        {
            Proposal proposal = null;
            // The current proposal is passed only when the visual identification check setting is
            // exactly "1". Any other value, including an unset one, passes null, so the material
            // list is loaded without proposal context.
            if(GetSysSettingsParameterValue(SysSettingsParameter.VisualIdentificationCheckType) == "1")
            {
                proposal = ProposalService.CurrentProposal;
            }

            return MaterialListService.LoadComponentMaterialItemInfos(componentID, proposal);
        }

        /// <summary>
        /// Saves the component material item infos. Helper method for MaterialListService.SaveComponentMaterialItemInfos.
        /// </summary>
        /// <param name="componentID">The component identifier.</param>
        /// <param name="materialItemInfos">The material item infos.</param>
        public CoreErrorInfo SaveComponentMaterialItemInfos(Guid componentID, List<MaterialItemInfo> materialItemInfos)
        {
            // As with the apply method, a missing proposal service or current proposal results in
            // null being passed on rather than an exception.
            return MaterialListService.SaveComponentMaterialItemInfos(componentID, materialItemInfos,
                ProposalService?.CurrentProposal);
        }

        #endregion MaterialListService

        #region NotificationService

        /// <summary>
        /// Gets the notification service.
        /// </summary>
        // declared in another part: public INotificationService NotificationService { get; }

        /// <summary>
        /// Invokes the event.
        /// </summary>
        /// <param name="eventParameter">The event parameter.</param>
        /// <param name="eventResult">The event result.</param>
        public OperationResult InvokeEvent(InvokeEventParameter eventParameter,
            out InvokeEventReturnParameter eventResult)
        {
            return NotificationService.InvokeEvent(eventParameter, out eventResult);
        }

        /// <summary>
        /// Gets the events.
        /// </summary>
        /// <param name="eventsParameter">The events parameter.</param>
        /// <param name="eventsReturnParameter">The events return parameter.</param>
        public OperationResult GetEvents(GetEventsParameter eventsParameter,
            out GetEventsReturnParameter eventsReturnParameter)
        {
            return NotificationService.GetEvents(eventsParameter, out eventsReturnParameter);
        }

        /// <summary>
        /// Removes the events.
        /// </summary>
        /// <param name="removeEventsParameter">The remove events parameter.</param>
        /// <param name="removeEventsReturnParameter">The remove events return parameter.</param>
        public OperationResult RemoveEvents(RemoveEventsParameter removeEventsParameter,
            out RemoveEventsReturnParameter removeEventsReturnParameter)
        {
            return NotificationService.RemoveEvents(removeEventsParameter, out removeEventsReturnParameter);
        }

        /// <summary>
        /// Cleanups the events.
        /// </summary>
        /// <param name="cleanupEventsParameter">The cleanup events parameter.</param>
        /// <param name="cleanupEventsReturnParameter">The cleanup events return parameter.</param>
        public OperationResult CleanupEvents(CleanupEventsParameter cleanupEventsParameter,
            out CleanupEventsReturnParameter cleanupEventsReturnParameter)
        {
            return NotificationService.CleanupEvents(cleanupEventsParameter, out cleanupEventsReturnParameter);
        }

        /// <summary>
        /// Sends the email.
        /// </summary>
        /// <param name="args">The email arguments.</param>
        public Result<SendEmailResult> SendEmail(SendEmailArgs args) => NotificationService.SendEmail(args);

        /// <summary>
        /// Sends the email asynchronous.
        /// </summary>
        /// <param name="args">The email arguments.</param>
        public async Task<Result<SendEmailResult>> SendEmailAsync(SendEmailArgs args)
            => await NotificationService.SendEmailAsync(args);

        #endregion NotificationService

        #region PriceListService

        private PriceList.PriceListService PriceListService
        {
            get
            {
                // Created lazily on first access and then reused for the lifetime of this service
                // instance. The dependencies are captured at creation time, so later changes to
                // those properties do not reach the cached instance. The null check and assignment
                // are not synchronised, so concurrent first calls may each build an instance.
                return _priceListService
                       ?? (_priceListService = _priceListService = new PriceList.PriceListService(
                           ProposalService,
                           ConfigurationService,
                           constructionKitService,
                           ProgramEventService,
                           serverValidator,
                           TravelModeService,
                           SysSettingsService,
                           IdentityService,
                           CachingService));
            }
        }


        /// <summary>
        /// Loads the price list.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <param name="configurationItem">The configuration item.</param>
        public List<PriceListItemInfo> LoadPriceList(string language, TreeStructureItem<ConfigurationItem> configurationItem)
        {
            return PriceListService.LoadPriceList(language, configurationItem);
        }

        /// <summary>
        /// Loads the price list for list view.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <param name="configurationItem">The configuration item.</param>
        public TreeStructure<PriceListItemInfo> LoadPriceListTreeStructure(string language, TreeStructureItem<ConfigurationItem> configurationItem, List<Guid> sourceConfigurationIds, SqlCredentials credentialsToLocalTripDb)
        {
            // The credentials for the local trip database are passed through unchanged to the
            // price list service.
            return PriceListService.LoadPriceListTreeStructure(language, configurationItem, sourceConfigurationIds, credentialsToLocalTripDb);
        }

        /// <summary>
        /// Resets the current price list.
        /// </summary>
        public List<PriceListItemInfo> ResetCurrentPriceList()
        {
            return PriceListService.ResetCurrentPriceList();
        }

        /// <summary>
        /// Selects or deselects the an item and manipulates the current price list accordingly.
        /// </summary>
        public bool RunPriceListItemLogic(bool selected, Guid priceListItemId, Guid configurationItemId, out List<PriceListItemInfo> processedPriceList)
        {
            // The processed list is returned through the out parameter; the boolean result comes
            // directly from the price list service.
            return PriceListService.RunPriceListItemLogic(selected, priceListItemId, configurationItemId, out processedPriceList);
        }

        /// <summary>
        /// Undos the current price list.
        /// </summary>
        public List<PriceListItemInfo> UndoCurrentPriceList(bool resetProgramEventFlag = true)
        {
            // The flag is passed through to control whether the program event flag is reset during
            // the undo; it defaults to true.
            return PriceListService.UndoCurrentPriceList(resetProgramEventFlag);
        }

        #endregion PriceListService
    }
}
