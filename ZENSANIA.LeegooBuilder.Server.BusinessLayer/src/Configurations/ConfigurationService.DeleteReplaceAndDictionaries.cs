/*
 * Deletes, replaces and loads dictionary and long-text data for the configuration items of a
 * proposal. Deletion finds the tree item, optionally checks prerequisites and runs the delete
 * program-event script, marks the subtree as deleted, updates the protocol, removes it from the
 * tree and saves the changed items, putting the subtree back if the save fails. Replacement
 * inserts the new item after the reference item, saves the configuration, then deletes the
 * reference item through the single-ID delete, calling ChangeEndOperation before each return. The
 * dictionary methods merge component and element entries for two languages and record loaded
 * languages in LoadedDescriptions so repeat calls are skipped.
 */
using Autofac;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Elements;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations.BusinessLayerHelper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Validation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using static ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysSettingsParameter;
using PrismCompatibility;
using Configuration = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.Configuration;
using static ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations.StateSynchronizer;
using System.Runtime.InteropServices;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Elements;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations
{
    public partial class ConfigurationService : ServiceBase, IConfigurationService
    {
        /// <summary>
        /// Builds a configuration item from the element loaded by elementId and wraps it in a tree
        /// item bound to the proposal's configuration. InitializeNewConfigurationItem then runs on
        /// it, and doNotStartElementScript is passed through to that call.
        /// </summary>
        public TreeStructureItem<ConfigurationItem> CreateDummyConfigurationItemFromElement(
            Proposal proposal, string elementId, bool doNotStartElementScript = false)
        {
            var configurationItem = new ConfigurationItem(DataRepository.Provider, proposal);
            Element element =
                DataRepository.Provider.RepositoryFactory.Resolve<IElementsRepository>(null, IdentityService.ToCoreStartupInfo())
                    .LoadByElementID(elementId);

            InitializeConfigurationItemFromElement(
                configurationItem,
                element);

            var newItem = new TreeStructureItem<ConfigurationItem>(proposal.Configuration) { Value = configurationItem };

            InitializeNewConfigurationItem(newItem, proposal, doNotStartElementScript);
            return newItem;
        }

        /// <summary>
        /// Single-ID form: it checks prerequisites, runs the delete script and deletes from the
        /// complement table, but as a non-manual delete, so no deletion protocol entry is written.
        /// </summary>
        public CoreErrorInfo DeleteConfigurationItem(Proposal proposal, Guid componentId)
        {
            return DeleteConfigurationItem(proposal, new[] { componentId }, true, true, true, false);
        }

        /// <summary>
        /// IDs not found in the configuration are skipped, not reported, and a null proposal or
        /// configuration skips them all. Processing stops at the first error, and earlier deletions
        /// stay saved. Example: for [A, B, C] where B is missing and C fails, A is deleted, B is
        /// skipped and C's error is returned.
        /// </summary>
        public CoreErrorInfo DeleteConfigurationItems(Proposal proposal, List<Guid> componentIds, bool isManuallyDelete = false)
        {
            foreach (Guid componentId in componentIds)
            {
                ConfigurationItem itemToRemove = proposal?.Configuration?.FindInBreadth(item => item.ComponentID == componentId);
                if (itemToRemove != null)
                {
                    var error = DeleteConfigurationItem(proposal, new Guid[] { componentId }, true, true, true, isManuallyDelete);
                    if (error != null)
                    {
                        return error;
                    }
                }
                    
            }
            return null;
        }

        /// <summary>
        /// Looked up again on each access; a missing login ID is passed on as Guid.Empty.
        /// </summary>
        private LBUser CurrentLBUser => _lbUsersService.GetLBUserForUserID(IdentityService.LoginUserID ?? Guid.Empty, false);

        /// <summary>
        /// Returns null when every ID was deleted, or else the first error. An unknown ID returns
        /// at once, leaving items already processed in this loop deleted and saved.
        /// </summary>
        public CoreErrorInfo DeleteConfigurationItem(Proposal proposal, IList<Guid> componentIds, bool validatePrerequisites, bool executeProgramEventScript, bool deleteFromComplementTable, bool isManuallyDelete = false)
        {
            CoreErrorInfo coreErrorMessage = null;
            foreach (Guid componentId in componentIds)
            {
                {
                    var errorMessage = string.Empty;

                    var itemToRemove = proposal.Configuration.FindInDepth(item => item.Value.ComponentID == componentId);

                    if (itemToRemove == null)
                        return new CoreErrorInfo(new BusinessLayerException("Configuration item not found"));

                    // The validator gets the current user's traveling flag and the system setting
                    // for the product-selection entry-point element.
                    if (validatePrerequisites)
                    {
                        if (!this.serverValidator.ValidatePrerequisitesDeleteConfigurationItem(
                            proposal,
                            new List<TreeStructureItem<ConfigurationItem>> { itemToRemove },
                            this.CurrentLBUser.IsTraveling,
                            _sysSettingsService.GetParameterValue(ProductSelectionEntryPointElementID),
                            null,
                            out errorMessage))
                        {
                            return new CoreErrorInfo(new BusinessLayerException(errorMessage));
                        }
                    }

                    if (executeProgramEventScript)
                    {
                        // Script errors are thrown as exceptions rather than returned as
                        // CoreErrorInfo.
                        ScriptExecuteResult result = ProgramEventService.DeleteConfigurationItem(proposal, itemToRemove);

                        if (result.HasErrors)
                        {
                            throw new Exception(result.MessageAsString);
                        }

                        // Only an explicit boolean false blocks the delete; a missing or
                        // non-boolean canDelete output lets it continue.
                        var canDeleteObj = result.ReadOutputParameter("canDelete");

                        if (canDeleteObj is bool && (bool)canDeleteObj == false)
                        {
                            return new CoreErrorInfo(new DeleteElementException(result.ReadOutputParameter("errorMessageText") as string));
                        }
                    }
            

                    // The index is taken before the item leaves the tree, so a failed save can put
                    // it back at the same place; -1 means there is no sibling list.
                    var siblings = itemToRemove.Siblings;
                    var lastPosition = siblings?.IndexOf(itemToRemove) ?? -1;

                    var changedItems = new List<ConfigurationItem>();

                    // Reversed depth-first order handles children before their parents. Items
                    // still in the Added state are neither marked nor saved, because they were
                    // never persisted.
                    itemToRemove.DepthFirstEnumerator.Reverse().ForEach(
                        x =>
                        {
                            if (x.State() != ObjectState.Added)
                            {
                                x.MarkAsDeleted();
                                changedItems.Add(x);
                            }
                        });

                    // A protocol entry for the deletion is written only for manual deletes, but
                    // the item's existing protocol entries are removed in every case.
                    if (isManuallyDelete)
                    {
                        _configurationProtocolService.CreateProtocolForDeletedConfigurationItem(itemToRemove.Value);
                    }
                    _configurationProtocolService.DeleteProtocolEntriesForConfigurationItem(itemToRemove.Value);

                    proposal.Configuration.Delete(itemToRemove);

                    // After removal from the tree, items now in the Deleted state are collected in
                    // breadth-first order and added to the save list.
                    itemToRemove.BreadthFirstEnumerator.Where(x => x.State() == ObjectState.Deleted).ForEach(
                        xx => changedItems.Add(xx));

                    // When the complement table is involved, its collected UpdateDateLastChanged
                    // statements run only if the repository save succeeded.
                    if (deleteFromComplementTable)
                    {
                        complementTableService.DeleteConfigurationItem(itemToRemove);

                        coreErrorMessage = this.IdentityService.Repository<IConfigurationRepository>().Save(changedItems);

                        if (coreErrorMessage == null)
                        {
                            complementTableService.ExecuteCollectedSqlStatements(TypeOfCollectedStatements.UpdateDateLastChanged);
                        }
                    }
                    else
                    {
                        coreErrorMessage = IdentityService.Repository<IConfigurationRepository>().Save(changedItems);
                    }

                    // On a failed save the in-memory tree is rolled back and the remaining IDs are
                    // skipped. Without a recorded position the item is not reinserted and simply
                    // stays out of the tree. Example: an item that was at index 2 of [W, X, Y, Z]
                    // goes back to index 2.
                    if (coreErrorMessage != null)
                    {
                        if (lastPosition < 0)
                        {
                            break;
                        }

                        // The reinsertion and the state reset run between BeginInit and EndInit on
                        // the configuration.
                        proposal.Configuration.BeginInit();
                        siblings.InsertAt(lastPosition, itemToRemove);
                        // The whole subtree is reset to Unchanged, including items that were never
                        // marked as deleted.
                        itemToRemove.DepthFirstEnumerator.Reverse().ForEach(x => x.MarkAsUnchanged());
                        proposal.Configuration.EndInit();
                        break;
                    }
                }
            }
            return coreErrorMessage;
        }

        /// <summary>
        /// Returns the newly inserted item, or null when a check, the insert or the save fails;
        /// coreErrorInfo carries the reason. The new item is added before the reference item is
        /// removed, so both exist until the final delete.
        /// </summary>
        public TreeStructureItem<ConfigurationItem> ReplaceConfigurationItem(Proposal proposal, ReplaceConfigurationItemParameters replaceConfigurationItemParameters, out CoreErrorInfo coreErrorInfo)
        {
            coreErrorInfo = null;
            CoreErrorInfo deleteCoreErrorInfo = null;
            var referenceItem = replaceConfigurationItemParameters.ReferenceItem;

            // Only the first child of the inserted structure's root tree item is checked, so that
            // structure must have at least one child.
            var itemToBeInserted = replaceConfigurationItemParameters.ItemsToBeInserted.Root.RootTreeItem.Children[0];

            if (replaceConfigurationItemParameters.StartInsertComponentCheck && !ValidatePrerequisitesInsertConfigurationItem(
                    proposal,
                    itemToBeInserted,
                    referenceItem,
                    TreeStructureItemInsertMode.Replace, out string errorMessage))
            {
                // ChangeEndOperation is called for its side effect; the error it returns is
                // replaced by the validation message straight away.
                ChangeEndOperation(out coreErrorInfo);
                coreErrorInfo = new CoreErrorInfo(new Exception(errorMessage));

                return null;
            }

            var errorMessage2 = String.Empty;
            // These delete checks do not stop early: the script runs even if the validator fails,
            // and each later failure overwrites coreErrorInfo. Example: if the validator fails and
            // the script returns canDelete false, the script's message is the one reported.
            if (!serverValidator.ValidateCanExecuteDeleteConfigurationItem(proposal, new List<TreeStructureItem<ConfigurationItem>> { referenceItem }, this.CurrentLBUser.IsTraveling, null, out errorMessage2))
                coreErrorInfo = new CoreErrorInfo(new DeleteElementException(errorMessage2));

            ScriptExecuteResult result = ProgramEventService.DeleteConfigurationItem(proposal, referenceItem);

            if (result.HasErrors)
                coreErrorInfo = new CoreErrorInfo(new DeleteElementException(result.MessageAsString));

            if (result.ReadOutputParameter("canDelete") is bool canDelete && !canDelete)
                coreErrorInfo = new CoreErrorInfo(new DeleteElementException(result.ReadOutputParameter("errorMessageText") as string));

            if (coreErrorInfo != null)
            {
                // Kept aside because ChangeEndOperation overwrites its out parameter.
                var deleteCheckCoreErrorInfo = coreErrorInfo;
                ChangeEndOperation(out coreErrorInfo);
                coreErrorInfo = deleteCheckCoreErrorInfo;
                return null;
            }

            // create configuration item as next sibling
            InsertConfigurationItemParameters insertConfigurationItemParameters = new InsertConfigurationItemParameters(replaceConfigurationItemParameters.ItemsToBeInserted,
                replaceConfigurationItemParameters.ReferenceItemId, TreeStructureItemInsertMode.After,
                replaceConfigurationItemParameters.Origin, replaceConfigurationItemParameters.DoNotInitialize, false, CopySpecialDataFlags.All);

            // The insert reports failure only through a non-empty message, which is checked next.
            var newItem = InsertConfigurationItem(proposal, insertConfigurationItemParameters,
                out errorMessage2);

            if (!string.IsNullOrEmpty(errorMessage2))
            {
                ChangeEndOperation(out coreErrorInfo);
                coreErrorInfo = new CoreErrorInfo(new Exception(errorMessage2));
                return null;
            }

            // The reference item's children are recorded as relations on the root, so the cast
            // requires the reference item's root to be a ReplaceConfigurationItem; any other root
            // type throws InvalidCastException.
            if (replaceConfigurationItemParameters.PersistSubComponents && referenceItem != null)
            {
                if (referenceItem.Value?.Children != null)
                {
                    referenceItem.Value.Children.ForEach(
                        x => ((ReplaceConfigurationItem)referenceItem.Root).ReferenceToSubComponents.Add(
                            new ConfigurationItemRelation(x.ElementID) { ConfigurationItem = x, PermittedElement = x.Element }));
                }
            }

            // The configuration is saved before the old item is deleted; if this save fails, the
            // reference item stays in place alongside the new one.
            var saveCoreErrorInfo = Save(proposal.Configuration);
            if (saveCoreErrorInfo != null)
            {
                ChangeEndOperation(out coreErrorInfo);
                coreErrorInfo = saveCoreErrorInfo;
                return null;
            }

            // delete reference item including childs

            deleteCoreErrorInfo = DeleteConfigurationItem(proposal, referenceItem.Value.ComponentID);

            // The delete above goes through the single-ID overload, so prerequisites and the
            // delete script run again. Its error takes the place of ChangeEndOperation's result,
            // but the new item is still returned, so callers can get both a new item and an error.
            ChangeEndOperation(out coreErrorInfo);

            if (deleteCoreErrorInfo != null)
            {
                coreErrorInfo = deleteCoreErrorInfo;
            }

            return newItem;
        }

        /// <summary>
        /// Searches only the flat list of the first child of the root tree item, and First throws
        /// if the root has no children. The given item itself is in the result when it lies in that
        /// subtree.
        /// </summary>
        public List<TreeStructureItem<ConfigurationItem>> GetEqualConfigurationItems(Configuration configuration, TreeStructureItem<ConfigurationItem> configurationItem)
        {
            return configuration.Root.RootTreeItem.Children.First().GetFlatList().Where(
                item => item.Value.ElementID.Equals(configurationItem.Value.ElementID)).ToList();
        }

        /// <summary>
        /// Delegates to ExecuteSaveConfiguration with its second argument set to false.
        /// </summary>
        public CoreErrorInfo Save(Configuration configuration)
        {
            return ExecuteSaveConfiguration(configuration, false);
        }

        /// <summary>
        /// A temporary item carrying only the component ID lets the repository fill its dictionary,
        /// which is then returned.
        /// </summary>
        public ComponentDictionary LoadDictionary(Guid componentId)
        {
            var configurationItem = new ConfigurationItem();
            configurationItem.ComponentID = componentId;
            IdentityService.Repository<IComponentDictionaryRepository>().LoadComponentDictionaryToConfigurationItem(configurationItem);
            return configurationItem.Dictionary;
        }

        public ComponentDictionary LoadAllDictionaryToProposal(Guid internalProposalID, string firstLanguage, string secondLanguage)
        {
            return IdentityService.Repository<IComponentDictionaryRepository>().LoadComponentDictionaryToProposal(internalProposalID, firstLanguage, secondLanguage);
        }

        /// <summary>
        /// Component dictionaries are cleared and not reloaded here; only element dictionaries are
        /// loaded again. An item without an element still passes a null element to the repository.
        /// </summary>
        public void LoadElementDictionaryToProposal(Proposal currentProposal)
        {
            foreach (var item in currentProposal.Configuration.InDepth)
            {
                item.Dictionary = null;

                if (item.Element != null)
                {
                    item.Element.Dictionary = null;
                }

                this.IdentityService.Repository<IElementDictionaryEntriesRepository>().
                    LoadElementDictionaryToElement(item.Element);
            }
        }

        public void AddAllDictionaryEntriesToProposal(Proposal currentProposal, string firstLanguage, string secondLanguage)
        {
            // Skips the load only when both languages are already loaded; if just one is, both are
            // fetched again, and the duplicate checks below keep existing entries.
            if (
                currentProposal.Configuration.LoadedDescriptions.Contains(firstLanguage) && currentProposal.Configuration.LoadedDescriptions.Contains(secondLanguage))
            {
                return;
            }

            ElementDictionaryEntries elementEntries = this.IdentityService.Repository<IElementDictionaryEntriesRepository>().LoadElementDictionaryEntriesFromProposal(
            currentProposal.InternalProposalID, firstLanguage, secondLanguage);

            ComponentDictionary componentEntries = LoadAllDictionaryToProposal(
            currentProposal.InternalProposalID, firstLanguage, secondLanguage);

            foreach (ConfigurationItem item in
                currentProposal.Configuration.InDepth)
            {
                // Component IDs are compared as strings, ignoring case.
                item.Dictionary ??= new ComponentDictionary();

                foreach (ComponentDictionaryEntry entry in
                    componentEntries.Where(c => string.Equals(c.ComponentID?.ToString(), item.ComponentID.ToString(), StringComparison.OrdinalIgnoreCase)))
                {
                    // An entry is added only if the item has none with the same language and
                    // component ID, so existing entries win. Example: an item with a "de" entry,
                    // loaded for "de" and "en", gains only the "en" entry.
                    if (item.Dictionary.FirstOrDefault(c => c.Language.Equals(entry.Language) && string.Equals(c.ComponentID?.ToString(), entry.ComponentID?.ToString(), StringComparison.OrdinalIgnoreCase)) == null)
                    {
                        item.Dictionary.Add(entry);
                    }
                }

                Element element = item.Element;
                // Unlike LoadElementDictionaryToProposal, this assumes every item has an element.
                element.Dictionary ??= new ElementDictionaryEntries();

                foreach (ElementDictionaryEntry entry in
                    elementEntries.Where(c => c.InternalElementID == element.InternalElementID))
                {
                    // Element entries are deduplicated by language alone.
                    if (item.Element.Dictionary.FirstOrDefault(c => c.Language.Equals(entry.Language)) == null)
                    {
                        item.Element.Dictionary.Add(entry);
                    }
                }
            }

            // Recorded only after every item is merged, so an exception above leaves the languages
            // unmarked and a later call loads them again.
            currentProposal.Configuration.LoadedDescriptions.Add(firstLanguage);
            currentProposal.Configuration.LoadedDescriptions.Add(secondLanguage);
        }

        /// <summary>
        /// Long texts are loaded from the repository by component ID alone.
        /// </summary>
        public ComponentDocuments LoadLongtexts(Guid componentId)
        {
            var configurationItem = new ConfigurationItem();
            configurationItem.ComponentID = componentId;
            return this.IdentityService.Repository<IComponentDocumentsRepository>().Load(componentId);
        }

        /// <summary>
        /// Delegates to the overload that takes the proposal's configuration.
        /// </summary>
        public bool ClearSpecializedDescription(Proposal proposal, Guid componentId, string language)
        {
            return this.ClearSpecializedDescription(proposal.Configuration, componentId, language);
        }
    }
}
