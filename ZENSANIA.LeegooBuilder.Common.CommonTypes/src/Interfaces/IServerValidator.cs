using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

/// <summary>
/// Checks whether an operation may run before it runs. Most members return false with a message
/// through an out parameter, so callers must read the message when the result is false.
/// </summary>
public interface IServerValidator : IClientValidator
{
    #region Configuration

    /// <summary>
    /// Checks out a component of the proposal for editing; the view-only variant below checks
    /// opening it without edit rights.
    /// </summary>
    bool ValidatePrerequisitesCheckoutComponent(Guid internalProposalID, Guid componentID, out string errorMessage);

    /// <summary>
    /// Unlike its neighbours, this returns a Result holding the configuration entry, so a failure
    /// arrives as a Result error and not an out message.
    /// </summary>
    Result<ConfigEntry> ValidatePrerequisitesCheckinComponent(Guid internalProposalID, Guid componentID, Guid? loginUserID);

    bool ValidatePrerequisitesCheckoutComponentViewOnly(Guid internalProposalID, Guid componentID, out string errorMessage);

    /// <summary>
    /// The insert and move checks share one signature and differ only in where the item lands
    /// relative to the reference item. Travel mode is passed on each call and not read from global
    /// state.
    /// </summary>
    bool ValidatePrerequisitesInsertConfigurationItemAfter(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, out string errorMessage);

    bool ValidatePrerequisitesInsertConfigurationItemBefore(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, out string errorMessage);

    bool ValidatePrerequisitesInsertConfigurationItemLast(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, out string errorMessage);

    bool ValidatePrerequisitesInsertConfigurationItemFirstChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, out string errorMessage);

    bool ValidatePrerequisitesInsertConfigurationItemLastChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, out string errorMessage);

    bool ValidatePrerequisitesReplaceConfigurationItem(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, out string errorMessage);

    bool ValidatePrerequisitesMoveConfigurationItemAfter(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeMoved, bool runningInTravelMode, out string errorMessage);

    bool ValidatePrerequisitesMoveConfigurationItemBefore(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeMoved, bool runningInTravelMode, out string errorMessage);

    bool ValidatePrerequisitesMoveConfigurationItemLast(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeMoved, bool runningInTravelMode, out string errorMessage);

    bool ValidatePrerequisitesMoveConfigurationItemFirstChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeMoved, bool runningInTravelMode, out string errorMessage);

    bool ValidatePrerequisitesMoveConfigurationItemLastChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeMoved, bool runningInTravelMode, out string errorMessage);

    /// <summary>
    /// Deleting checks every selected item together, along with the product selection entry point
    /// and the configurations the items came from.
    /// </summary>
    bool ValidatePrerequisitesDeleteConfigurationItem(Proposal proposal, List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode, string productSelectionEntryPointElementID, List<Guid> sourceConfigurationIds, out string errorMessage);
    #endregion

    #region Configurator

    /// <summary>
    /// This returns the error message directly and has no bool result, so it is read differently
    /// from the members around it.
    /// </summary>
    string ValidatePrerequisitesCreateAttributeRuleHeader(ConfiguratorItem configuratorItem, Guid configuratorAttributeID, string startVersion);

    bool ValidatePrerequisitesDeleteRuleHeader(ConfiguratorItem configuratorItem, Guid ruleHeaderID, out string errorMessage);

    bool ValidatePrerequisitesCreateStructureItemRuleHeader(ConfiguratorItem configuratorItem, TreeStructureItem<ConstructionKitItem> constructionKitTreeItem, string startVersion, out string errorMessage);

    bool ValidatePrerequisitesCreateConfiguratorVersion(ConfiguratorItem configuratorItem, ConfiguratorVersionItemSettings configuratorVersionItemSettings, out string errorMessage);

    bool ValidatePrerequisitesDeleteConfiguratorVersion(ConfiguratorItem configuratorItem, Guid configuratorVersionID, out string errorMessage);

    bool ValidatePrerequisitesCreateConfiguratorDefinition(ConfiguratorItem configuratorItem, bool isCopyOfExistingDefinition, out string errorMessage);

    bool ValidatePrerequisitesCopyConfiguratorDefinition(CopyConfiguratorDefinitionSettings copyConfiguratorDefinitionSettings, out string errorMessage);

    bool ValidatePrerequisitesDeleteConfiguratorDefinition(ConfiguratorItem configuratorItem, out string errorMessage);

    bool ValidatePrerequisitesDeleteConfiguratorAttributeGroup(ConfiguratorItem configuratorItem, Guid attributeGroupID, out string errorMessage);

    /// <summary>
    /// The isExpressionUsed callbacks let the caller report whether a name still appears in
    /// expressions, so a deletion can be refused while references remain. Each delete check takes a
    /// callback with its own parameter shape.
    /// </summary>
    bool ValidatePrerequisitesDeleteConfiguratorAttribute(ConfiguratorItem configuratorItem, Guid configuratorAttributeID, Func<string, bool, bool> isExpressionUsed, out string errorMessage);

    bool ValidatePrerequisitesDeleteConfiguratorAttributeValue(ConfiguratorItem configuratorItem, Guid configuratorAttributeValueID, Func<Guid, string, bool> isExpressionUsed, out string errorMessage);

    bool ValidatePrerequisitesDeleteConfiguratorQuery(ConfiguratorItem configuratorItem, Guid lookupID, Func<string, bool> isExpressionUsed, out string errorMessage);

    bool ValidatePrerequisitesDeleteConfiguratorFormula(ConfiguratorItem configuratorItem, Guid formulaID, Func<string, bool> isExpressionUsed, out string errorMessage);

    bool ValidatePrerequisitesCreateAttributeDefinition(AttributeDefinitionCreationSettings attributeDefinitionCreationSettings, out string errorMessage);

    bool ValidatePrerequisitesUpdateAttributeDefinitionChangesInConfigurators(Guid attributeDefinitionID, out string errorMessage);

    bool ValidatePrerequisitesCreateAndSaveConfiguratorAttribute(ConfiguratorAttributeCreationSettings configuratorAttributeCreationSettings, out string errorMessage);

    /// <param name="proposal">The proposal in the context of which the activity is to be run (must not be null)</param>
    /// <param name="configuratorVersionItem">The configurator version item to be run (must not be null)</param>
    /// <param name="configurationItem">The configuration item on which the logic is to be run (must not be null)</param>
    /// <returns>true on success, false otherwise</returns>
    bool ValidatePrerequisitesRunStructureItemLogic(
        Proposal proposal,
        ConfiguratorVersionItem configuratorVersionItem,
        int invalidAttributeCount,
        ConfigurationItem configurationItem,
        bool runningInTravelMode,
        out string errorMessage);

    /// <summary>
    /// Overload that accepts configurator info in place of a configurator version item; the other
    /// parameters mean the same.
    /// </summary>
    bool ValidatePrerequisitesRunStructureItemLogic(
        Proposal proposal,
        ConfiguratorInfo configuratorInfo,
        int invalidAttributeCount,
        ConfigurationItem configurationItem,
        bool runningInTravelMode,
        out string errorMessage);

    /// <param name="proposal">The proposal in the context of which the activity is to be run (must not be null)</param>
    /// <param name="startConfigurationTreeItem">The tree item of the configuration item from which the activity is to be performed (must not be null)</param>
    bool ValidatePrerequisitesConfigureSubConfigurations(Proposal proposal, TreeStructureItem<ConfigurationItem> startConfigurationTreeItem, bool runningInTravelMode, out string errorMessage);

    /// <summary>
    /// Paired with the overload below, which takes configurator info in place of a version item.
    /// </summary>
    bool ValidatePrerequisitesRunConfiguratorAttributeLogic(ConfiguratorVersionItem configuratorVersionItem, string attributeName, out string errorMessage);

    bool ValidatePrerequisitesRunConfiguratorAttributeLogic(ConfiguratorInfo configuratorInfo, string attributeName, out string errorMessage);

    #endregion

    #region Proposal Document

    /// <summary>
    /// Validation Process execute Delete Proposal Document.
    /// </summary>
    /// <param name="proposal">proposal in operation.</param>
    /// <param name="proposalDocument">proposal document object.</param>
    /// <param name="errorMessage">out Error Message.</param>
    /// <returns>Bool true if in safe. otherwise false.</returns>
    bool ValidatePrerequisitesExecuteDeleteProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage);

    /// <summary>
    /// Validation Process execute Create Proposal Document.
    /// </summary>
    /// <param name="proposal">proposal in operation.</param>
    /// <param name="errorMessage">out Error Message.</param>
    /// <returns>Bool true if in safe. otherwise false.</returns>
    bool ValidatePrerequisitesExecuteCreateProposalDocument(Proposal proposal, out string errorMessage);

    /// <summary>
    /// Validation Process execute generate Proposal Document.
    /// </summary>
    /// <param name="proposal">proposal in operation.</param>
    /// <param name="IsSubsequent">bool true if generation is Subsequent generation.</param>
    /// <param name="errorMessage">out Error Message.</param>
    /// <returns>Bool true if in safe. otherwise false.</returns>
    bool ValidatePrerequisitesExecuteGenerateProposalDocument(Proposal proposal, bool IsSubsequent, out string errorMessage);

    /// <summary>
    /// Validation Process execute modify Proposal Document.
    /// </summary>
    /// <param name="proposal">proposal in operation.</param>
    /// <param name="proposalDocument">proposal document object.</param>
    /// <param name="errorMessage">out Error Message.</param>
    /// <returns>Bool true if in safe. otherwise false.</returns>
    bool ValidatePrerequisitesExecuteModifyProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage);

    #endregion

    #region Textmodul Item

    /// <summary>
    /// Validation Process execute Delete TextModul Item.
    /// </summary>
    /// <param name="textModulItem">TextModul Item object.</param>
    /// <param name="errorMessage">out Error Message.</param>
    /// <returns>Bool true if in safe. otherwise false.</returns>
    bool ValidatePrerequisitesExecuteDeleteTextModulItem(TextModulItemInfo textModulItem, out string errorMessage);

    /// <summary>
    /// Validation Process execute modify TextModul Item.
    /// </summary>
    /// <param name="textModulItem">TextModul Item object.</param>
    /// <param name="errorMessage">out Error Message.</param>
    /// <returns>Bool true if in safe. otherwise false.</returns>
    bool ValidatePrerequisitesExecuteModifyTextModulItem(TextModulItemInfo textModulItem, out string errorMessage);

    /// <summary>
    /// Validation Process execute Create TextModul Item.
    /// </summary>
    /// <param name="errorMessage">out Error Message.</param>
    /// <returns>Bool true if in safe. otherwise false.</returns>
    bool ValidatePrerequisitesExecuteCreateTextModulItem(out string errorMessage);

    #endregion

    #region Repetition Area

    /// <summary>
    /// Validation Process execute Delete Repetition Area Item.
    /// </summary>
    /// <param name="textRepetitionAreaItem">Repetition Area Item object.</param>
    /// <param name="errorMessage">out Error Message.</param>
    /// <returns>Bool true if in safe. otherwise false.</returns>
    bool ValidatePrerequisitesExecuteDeleteRepetitionAreaItem(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage);

    /// <summary>
    /// Validation Process execute modify Repetition Area Item.
    /// </summary>
    /// <param name="textRepetitionAreaItem">Repetition Area Item object.</param>
    /// <param name="errorMessage">out Error Message.</param>
    /// <returns>Bool true if in safe. otherwise false.</returns>
    bool ValidatePrerequisitesExecuteModifyRepetitionAreaItem(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage);

    /// <summary>
    /// Validation Process execute Create Repetition Area Item.
    /// </summary>
    /// <param name="errorMessage">out Error Message.</param>
    /// <returns>Bool true if in safe. otherwise false.</returns>
    bool ValidatePrerequisitesExecuteCreateRepetitionAreaItem(out string errorMessage);

    /// <summary>
    /// Takes no subject, so the answer can depend only on state outside the arguments.
    /// </summary>
    bool ValidatePrerequisitesExecuteEditSetDefinitions(out string errorMessage);
    #endregion

    #region Attribute Defintion

    /// <summary>
    /// Checks if delete of attribute definition item is allowed.
    /// </summary>
    /// <param name="item">item which shall be deleted from the repository on the data server</param>
    /// <param name="errorMessage">code of an error, which states the performed check of prerequisites was not successful</param>
    /// <returns>true, if the prerequisites were checked successfully, false otherwise.</returns>
    bool ValidatePrerequisitesDeleteAttributeDefinitionItem(AttributeDefinitionItem item, out CoreTermIdParameterInfo errorMessage);

    /// <summary>
    /// Checks if delete of classification is allowed.
    /// </summary>
    /// <param name="classificationID">classification that shall be deleted from the database</param>
    /// <param name="errorMessage">code of an error, which states the performed check of prerequisites was not successful</param>
    /// <returns>true, if the prerequisites were checked successfully, false otherwise.</returns>
    bool ValidatePrerequisitesDeleteElementClassItem(Guid classificationID, out CoreTermIdParameterInfo errorMessage);

    /// <summary>
    /// Checks if copy of attribute definition is allowed.
    /// </summary>
    /// <param name="attributeName"> Attribute name that should be copied</param>
    /// <param name="internalClassificationID">Classification id that should be copied </param>
    /// <param name="errorMessage">code of an error, which states the performed check of prerequisites was not successful</param>
    /// <returns>true, if the prerequisites were checked successfully, false otherwise.</returns>
    bool ValidatePrerequisitesCopyAttributeDefinition(string attributeName, Guid internalClassificationID, out string errorMessage);


    #endregion

    #region Element

    /// <summary>
    /// Checks if element delete is allowed..
    /// </summary>
    /// <param name="element">element to be deleted</param>
    /// <param name="crossInfo">information about references to/from this element</param>
    /// <param name="errorMessage">code of an error, which states the performed check of prerequisites was not successful</param>
    /// <returns>true, if the prerequisites were checked successfully, false otherwise.</returns>
    bool ValidatePrerequisitesDeleteElement(Element element, CrossReferenceInfo crossInfo, out string errorMessage);

    /// <summary>
    /// Checks if new element creation is allowed.
    /// </summary>
    /// <param name="element">element to be created</param>
    /// <param name="elementIDExists">true if element ID already exists</param>
    /// <param name="errorMessage">code of an error, which states the performed check of prerequisites was not successful</param>
    /// <returns>true, if the prerequisites were checked successfully, false otherwise.</returns>
    bool ValidatePrerequisitesCreateElement(Element element, bool elementIDExists, out string errorMessage);

    /// <summary>
    /// Checks if new element creation (by copying) is allowed.
    /// </summary>
    /// <param name="copyFromInternalElementID">internal ID of element to copy from</param>
    /// <param name="newElementID">ID of new element to create</param>
    /// <param name="elementIDExists">true if element ID already exists</param>
    /// <param name="errorMessage">code of an error, which states the performed check of prerequisites was not successful</param>
    /// <returns>true, if the prerequisites were checked successfully, false otherwise.</returns>
    bool ValidatePrerequisitesCopyElement(Guid copyFromInternalElementID, string newElementID, bool elementIDExists, out string errorMessage);

    /// <summary>
    /// Checks if element modification is allowed.
    /// </summary>
    /// <param name="element">element with modified data</param>
    /// <param name="errorMessage">code of an error, which states the performed check of prerequisites was not successful</param>
    /// <returns>true, if the prerequisites were checked successfully, false otherwise.</returns>
    bool ValidatePrerequisitesModifyElement(Element element, out string errorMessage);

    /// <summary>
    /// Checks if element lock is allowed.
    /// </summary>
    /// <param name="element">element to be locked</param>
    /// <param name="user">access data of user</param>
    /// <param name="associateIds">associations of user</param>
    /// <param name="currentClientDetails">details of the current client</param>
    /// <param name="errorMessage">code of an error, which states the performed check of prerequisites was not successful</param>
    /// <param name="additionalInformation">additional information to the error</param>
    /// <returns>true, if the prerequisites were checked successfully, false otherwise.</returns>
    bool ValidatePrerequisitesLockElement(Element element, LBUser user, List<Guid> associateIds, ClientDetails currentClientDetails, out string errorMessage, out string additionalInformation);

    /// <summary>
    /// Checks if [remove lock on element] is allowed.
    /// </summary>
    /// <param name="element">element to be unlocked</param>
    /// <param name="user">access data of user</param>
    /// <param name="associateIds">associations of user</param>
    /// <param name="errorMessage">code of an error, which states the performed check of prerequisites was not successful</param>
    /// <returns>true, if the prerequisites were checked successfully, false otherwise.</returns>
    bool ValidatePrerequisitesRemoveLockOnElement(Element element, LBUser user, List<Guid> associateIds, out string errorMessage);

    #endregion

    #region Image

    /// <summary>
    /// Checks if importing of images is allowed.
    /// </summary>
    /// <param name="errorMessage">code of an error, which states the performed check of prerequisites was not successful</param>
    /// <returns>true, if the prerequisites were checked successfully, false otherwise.</returns>
    bool ValidatePrerequisitesImportImage(out TermIdParameterInfo errorMessage);

    /// <summary>
    /// Checks if image delete is allowed.
    /// </summary>
    /// <param name="imageId">id of image to be deleted</param>
    /// <param name="appliedImageInfo">information about usage of image</param>
    /// <param name="errorMessage">code of an error, which states the performed check of prerequisites was not successful</param>
    /// <returns>true, if the prerequisites were checked successfully, false otherwise.</returns>
    bool ValidatePrerequisitesDeleteImage(Guid imageId, AppliedImageInfo appliedImageInfo, out TermIdParameterInfo errorMessage);

    /// <summary>
    /// Checks if image rotation is allowed.
    /// </summary>
    /// <param name="imageId">id of image to be rotated</param>
    /// <param name="appliedImageInfo">information about usage of image</param>
    /// <param name="errorMessage">code of an error, which states the performed check of prerequisites was not successful</param>
    /// <returns>true, if the prerequisites were checked successfully, false otherwise.</returns>
    bool ValidatePrerequisitesRotateImage(Guid imageId, AppliedImageInfo appliedImageInfo, out TermIdParameterInfo errorMessage);

    bool ValidatePrerequisitesSetImageDescription(Guid imageId, out TermIdParameterInfo errorMessage);

    /// <summary>
    /// Checks if modify of image category is allowed and holds result of validation process.
    /// </summary>
    /// <param name="imageId">Unique image id.</param>
    /// <param name="errorMessage">holds error message if true false returned.</param>
    /// <returns>True in safe process otherwise false.</returns>
    bool ValidatePrerequisitesSetImageCategory(List<Guid> imageId, out TermIdParameterInfo errorMessage);

    #endregion

    #region EF

    /// <summary>
    /// Spelling differs from the following member name; use each name exactly as declared.
    /// </summary>
    bool ValidateCanExportProposal(Guid proposalId, Guid loginUserID, out string errorMessage);

    /// <summary>
    /// Spelled with "Valida" here and with "Validate" on the line above; call it by this declared
    /// name.
    /// </summary>
    bool ValidataCanExportDatabase(out string errorMessage);

    /// <summary>
    /// Separate Ef variants of the project checks exist below; keep each pair in step when rules
    /// change.
    /// </summary>
    bool ValidatePrerequisitesDeleteProject(Guid internalProjectID, LBUser user, List<Guid> associateIds, out string errorMessage);

    bool ValidatePrerequisitesRemoveLockProject(Guid internalProjectID, out string errorMessage);

    bool ValidatePrerequisitesDeleteProjectEf(Guid internalProjectID, LBUser user, List<Guid> associateIds, out string errorMessage);

    bool ValidatePrerequisitesRemoveLockProjectEf(Guid internalProjectID, out string errorMessage);

    /// <summary>
    /// Returns the error message directly; the extra ids limit which user groups and supplier may
    /// delete.
    /// </summary>
    string ValidatePrerequisitesDeleteProposal(Proposal proposal, List<Guid> memberIDsOfOwnUserGroups, Guid? supplierIdOfCurrentUser, LBUser user, List<Guid> associateIds, bool runningInTravelMode, string containerProposalID);

    bool ValidatePrerequisitesNewProposal(Guid internalProjectId, out string errorMessage);

    bool ValidatePrerequisitesNewProject(out string errorMessage);

    /// <summary>
    /// On refusal, additionalInformation carries more detail, which the caller may show.
    /// </summary>
    bool ValidatePrerequisitesLockProposal(Proposal proposal, LBUser user, List<Guid> associateIds, ClientDetails currentClientDetails, out string errorMessage, out string additionalInformation);

    bool ValidatePrerequisitesRemoveLockOnProposal(Proposal proposal, LBUser user, List<Guid> associateIds, out string errorMessage);

    bool ValidatePrerequisitesExportCurrentProposal(Proposal proposal, LBUser user, List<Guid> associateIds, bool runningInTravelMode, out string errorMessage);

    bool ValidatePrerequisitesDeleteProtocolEntries(Proposal proposal, bool runningInTravelMode, IEnumerable<ConfigurationProtocolInfo> protocolInfos, out string errorMessage);

    /// <summary>
    /// When checkConcurrentEngineering is true, the concurrent engineering state also counts before
    /// the release status is changed.
    /// </summary>
    bool ValidatePrerequisitesSetProposalReleaseStatus(Proposal proposal, ProposalStatusFixedEnum proposalStatusFixedEnum, LBUser user, List<Guid> associateIds, bool checkConcurrentEngineering, out string errorMessage);

    bool ValidatePrerequisitesUseProposalBasedOnCheckoutStatus(Proposal proposal, out string errorMessage);

    #endregion

    #region CustomScripts
    /// <summary>
    /// Checks if delete of a customScript is allowed and holds result of validation process.
    /// </summary>
    /// <param name="customScript">Contains infos about the customScript to delete.</param>
    /// <param name="usedByList">Contains list of all documents of resulting error.</param>
    /// <returns>True in safe process otherwise false.</returns>
    bool ValidatePrerequisitesDeleteCustomScript(CustomScriptDto customScript, string language, out string errorMessage, out string usedByList);

    /// <summary>
    /// Checks if delete of a customScriptVersion is allowed and holds result of validation process.
    /// </summary>
    /// <param name="customScript">Contains infos about the customScript to delete.</param>
    /// <param name="usedByList">Contains list of all documents of resulting error.</param>
    /// <returns>True in safe process otherwise false.</returns>
    bool ValidatePrerequisitesDeleteCustomScriptVersion(CustomScriptDto customScript, string language, out string errorMessage, out string usedByList);

    #endregion

    #region Template
    /// <summary>
    /// Checks if importing of a template file is allowed and holds result of validation process.
    /// </summary>
    /// <param name="errorMessage">Contains error message if true false returned.</param>
    /// <returns>True in safe process otherwise false.</returns>
    bool ValidatePrerequisitesImportTemplate(out string errorMessage);

    /// <summary>
    /// Checks if delete of a template file is allowed and holds result of validation process.
    /// </summary>
    /// <param name="templateId">Contains the ID of a template file item.</param>
    /// <param name="errorMessage">Contains error message if true false returned.</param>
    /// <returns>True in safe process otherwise false.</returns>
    bool ValidatePrerequisitesDeleteTemplate(Guid templateId, out string errorMessage);

    /// <summary>
    /// Checks if changing of a template file description is allowed and holds result of validation process.
    /// </summary>
    /// <param name="templateId">Contains the ID of a template file item.</param>
    /// <param name="errorMessage">Contains error message if true false returned.</param>
    /// <returns>True in safe process otherwise false.</returns>
    bool ValidatePrerequisitesSetTemplateDescription(Guid templateId, out string errorMessage);
    #endregion
}
