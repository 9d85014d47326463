/*
 * Keeps per-language component descriptions on configuration items, builds a proposal's
 * configuration from a construction kit, runs element scripts on components and subtrees, and sums
 * price fields up the configuration tree. Description edits find the component anywhere in the
 * tree by ComponentID, persist both the dictionary entry and the configuration item, and then
 * refresh the item's expanded description through SubstituteConfigurationItemDescription. Element
 * scripts are loaded, compiled and executed through ScriptingService. The script arguments carry
 * the proposal, its project if it has one, and the current component id. Insert and move requests
 * are mapped from a TreeStructureItemInsertMode to the matching serverValidator check. All of
 * these rely on IdentityService, DataRepository and the other services held by the partial class.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autofac;
    using Common.CommonTypes.Interfaces;
    using Common.CommonTypes.ConfiguratorClasses;
    using Common.CommonTypes.Constants;
    using Common.CommonTypes.Exceptions;
    using Common.CommonTypes.Exceptions.BusinessLayer.Common;
    using Common.DataTransferObjects;
    using Business.Contracts.Services;
    using DataAccess.Core;
    using DataAccess.Core.Configuration;
    using DataAccess.Core.Constructionkit;
    using DataAccess.Core.Proposals;
    using Interfaces;
    using DataAccess.Core.Dictionary;
    using DataAccess.Core.Elements;
    using DataAccess.Core.Projects;
    using DataAccess.Persistence.Data;
    using Automapper.ServiceWithIdentityCheck;
    using Common.CommonTypes.EventTypes;
    using Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
    using Common.CommonTypes.ScriptBaseClasses;
    using Common.CommonTypes.Models;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
    using System.Security.Cryptography;
    using ScriptingToolsAndUtilities.Models.CompilerMessages;



    /// <summary>
    /// Implementation of the IConfigurationService interface.
    /// </summary>
    public partial class ConfigurationService : ServiceBase, IConfigurationService
    {
        /// <summary>
        /// Removes the description entry for one language from the component whose ComponentID
        /// matches, searching the whole configuration tree. Returns true only when an entry existed
        /// and both the entry deletion and the item save report no error. A missing entry, or a
        /// null Dictionary, gives false without saving anything.
        /// </summary>
        public bool ClearSpecializedDescription(Configuration configuration,
                                                      Guid componentId, string language)
        {
            // A null configuration also yields null here, so it ends in the exception below rather
            // than in a null reference.
            var cItem = configuration?.FindInDepth(item => item.Value.ComponentID == componentId);
            if (cItem == null)
            {
                throw new InstanceNotFoundException($"Component with Id={componentId} could not be found!");
            }

            var configItem = cItem.Value;

            // SingleOrDefault throws if the dictionary holds two entries for the same language,
            // and the language comparison is case-sensitive.
            var cpdEntry = configItem?.Dictionary?.SingleOrDefault(x => x.Language == language);

            if (cpdEntry != null)
            {
                // The entry is marked deleted and persisted first. It leaves the in-memory
                // dictionary only after both saves succeed, so on failure it stays in the list in
                // its deleted state.
                cpdEntry.MarkAsDeleted();

                var errCpd = IdentityService.Repository<IComponentDictionaryRepository>().Save(cpdEntry);

                // The item is saved even when the entry save has already failed; both results are
                // checked together below.
                var errCi = this.ExecuteSaveConfiguration(cItem.Value);
                if (errCpd != null || errCi != null)
                {
                    return false;
                }
                else
                {
                    cItem.Value.Dictionary.Remove(cpdEntry);
                    // When the last language entry goes, the flag drops back to 0, the counterpart
                    // of the 1 set when SaveSpecializedDescription adds an entry.
                    if (cItem.Value.Dictionary.Count == 0)
                        cItem.Value.HasSpecializedDescription = 0;
                    // set expanded CD text of ConfigItem
                    SubstituteConfigurationItemDescription(configuration, cItem.Value, true, true);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Passes the proposal's Configuration to the overload below, so a null proposal fails with
        /// a NullReferenceException before any parameter check runs.
        /// </summary>
        public ComponentDictionaryEntry SaveSpecializedDescription(
            Proposal proposal,
            Guid componentId, string language, string description, out CoreErrorInfo error)
        {
            return SaveSpecializedDescription(proposal.Configuration, componentId, language, description, out error);
        }

        /// <summary>
        /// Creates or updates the description entry for one language on the component with
        /// componentId and persists it. The item is saved first, and if that fails, null is
        /// returned together with the error. Otherwise the entry is saved and returned even when
        /// that save fails, so callers must test error rather than the return value. The expanded
        /// description is refreshed only when both saves succeed.
        /// </summary>
        public ComponentDictionaryEntry SaveSpecializedDescription(
            DataAccess.Core.Configuration.Configuration configuration, Guid componentId, string language, string description, out CoreErrorInfo error)
        {
            // An empty Guid and a null or empty language are rejected with the same exception type
            // used for a missing component.
            if (configuration == null || componentId == Guid.Empty || string.IsNullOrEmpty(language))
            {
                throw new InstanceNotFoundException("The methods parameters in SaveSpecializedDescription are incorrect");
            }

            var cItem = configuration?.FindInDepth(item => item.Value.ComponentID == componentId);
            if (cItem?.Value == null)
            {
                throw new InstanceNotFoundException($"Component with Id={componentId} could not be found!");
            }

            if (cItem?.Value != null)
            {
                // The stored dictionary is loaded onto the item before the lookup, so entries
                // persisted earlier take part in the search below.
                this.IdentityService.Repository<IComponentDictionaryRepository>().LoadComponentDictionaryToConfigurationItem(cItem?.Value);
            }
            var configItem = cItem.Value;
            var cpdEntry = configItem?.Dictionary?.SingleOrDefault(x => x.Language == language);
            // The login language decides list order only: an entry in that language is placed
            // first.
            var defaultLanguage = this.IdentityService.LoginLanguage;

            if (cpdEntry == null)
            {
                cpdEntry = new ComponentDictionaryEntry
                {
                    ComponentDescriptionID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                    ComponentID = cItem.Value.ComponentID,
                    ConfigurationItem = cItem.Value,
                    Language = language, Description = description
                };
                cpdEntry.MarkAsAdded();
                if (cItem.Value.Dictionary == null)
                {
                    cItem.Value.Dictionary = new ComponentDictionary();
                }

                // The comparison ignores case. With login language "DE", a new "de" entry is
                // inserted at index 0, while a new "fr" entry is appended at the end.
                if (language.Equals(defaultLanguage, StringComparison.InvariantCultureIgnoreCase))
                {
                    cItem.Value.Dictionary.Insert(0, cpdEntry);
                }
                else
                {
                    cItem.Value.Dictionary.Add(cpdEntry);
                }

                // Set to 1 whenever an entry is added; ClearSpecializedDescription resets it to 0
                // once the dictionary is empty.
                cItem.Value.HasSpecializedDescription = 1;
            }
            else if (cpdEntry.ConfigurationItem == null)
            {
                // An existing entry that lacks its back-reference to the item gets it here, before
                // it is saved.
                cpdEntry.ConfigurationItem = cItem.Value;
            }
            // Applies to both paths; for a new entry it repeats the value from the initializer.
            cpdEntry.Description = description;

            error = ExecuteSaveConfiguration(cItem.Value);
            if (error != null)
            {
                return null;
            }
            if (error == null)
            {
                // Reached only after the item save succeeded; this result replaces error, which
                // the caller receives.
                error = IdentityService.Repository<IComponentDictionaryRepository>().Save(cpdEntry);
            }
            if (error == null)
            {
                // set expanded CD text of ConfigItem
                SubstituteConfigurationItemDescription(configuration, cItem.Value, true, true);
            }
            return cpdEntry;
        }

        /// <summary>
        /// Recursive calculation processor for the VK fields
        /// </summary>
        /// <param name="configuration">the configuration to recalculate</param>
        /// <param name="inputVkField">the Vk Field to calculate from</param>
        /// <param name="outputVkField">the Vk Field to calculate to</param>
        /// <param name="pricingFieldIdentifier">Flag to check if input or output is dependent from region</param>
        public ProcessPricingResult ProcessPricing(
            Configuration configuration,
            string inputVkField, string outputVkField,
            PricingFieldIdentifier pricingFieldIdentifier)
        {
            // A new processor instance is created for each call and is given this service to work
            // with.
            var processor = new ProcessPricingProcessor(this);
            return processor.Execute(configuration, inputVkField, outputVkField, pricingFieldIdentifier);
        }
        
        
        /// <summary>
        /// Runs the element scripts for branch.
        /// </summary>
        /// <param name="configurationTreeItem">The configuration tree item.</param>
        /// <param name="proposal">The proposal.</param>
        /// <param name="constructionKitHeader">The construction kit header.</param>
        public void RunElementScriptsForBranch(TreeStructureItem<ConfigurationItem> configurationTreeItem,
                                                      Proposal proposal, ConstructionKitHeader constructionKitHeader)
        {
            // Collects the MasterStructureItemID of every construction kit item once, so the
            // recursive walk can test each configuration item against this list.
            var allMasterStructureItemIDsOfConstructionKit = constructionKitHeader.ConstructionKit.ToList().Select(item => item.MasterStructureItemID).ToList();

            RunElementScriptsForBranch(configurationTreeItem, proposal, allMasterStructureItemIDsOfConstructionKit);
        }

        /// <summary>
        /// Depth-first walk. A component's element script runs only when its element has a
        /// ScriptID, its MasterStructureItemID is in the kit list, and its edit state is not
        /// released or technically-OK inherited. Children are visited whether or not their parent's
        /// script ran.
        /// </summary>
        private void RunElementScriptsForBranch(TreeStructureItem<ConfigurationItem> configurationTreeItem,
                                                      Proposal proposal, List<Guid> allMasterStructureItemIDsOfConstructionKit)
        {
            if (configurationTreeItem.Value.Element.ScriptID != null)
            {
                // Items without a MasterStructureItemID never count as kit items; Contains scans
                // the list once per node.
                var isItemOfConstructionKit = configurationTreeItem.Value.MasterStructureItemID != null &&
                                             allMasterStructureItemIDsOfConstructionKit.Contains((Guid)configurationTreeItem.Value.MasterStructureItemID);

                if (!configurationTreeItem.Value.IsEditStateReleasedOrTechnicalOkInherited && isItemOfConstructionKit)
                {

                    RunElementScriptForComponent(configurationTreeItem, proposal);
                }
            }

            foreach (var subItem in configurationTreeItem.Children)
            {
                RunElementScriptsForBranch(subItem, proposal, allMasterStructureItemIDsOfConstructionKit);
            }
        }

        /// <summary>
        /// Sums the price fields named in vkFieldNames from children into each parent, bottom-up,
        /// so a node's values include all eligible descendants. Values are added to the parent's
        /// current value rather than reset first.
        /// </summary>
        private void AccumulateRecursive(TreeStructureItem<ConfigurationItem> configurationItem, string[] vkFieldNames)
        {
            for (int i = 0; i < configurationItem.Children.Count; i++)
            {
                // The child's subtree is totalled before the child's values are read, which is
                // what carries grandchild values up through the child.
                this.AccumulateRecursive(configurationItem.Children[i], vkFieldNames);
                // Only children with an empty Aoselect contribute. Other children still total
                // their own subtree but add nothing to this parent.
                if (string.IsNullOrEmpty(configurationItem.Children[i].Value.Aoselect))
                {
                    foreach (string currentVKFieldName in vkFieldNames)
                    {
                        // Fields listed in the parent's DoNotAccumulate are skipped. The name is
                        // tested untrimmed here, while the VKField lookups below use the trimmed
                        // name.
                        if (configurationItem.Value.DoNotAccumulate?.Contains(currentVKFieldName) != true)
                        {
                            decimal childVkValue = configurationItem.Children[i].Value.VKField[currentVKFieldName.Trim()] ?? 0;
                            decimal configItemVkValue = configurationItem.Value.VKField[currentVKFieldName.Trim()] ?? 0;
                            // Null counts as 0 and a zero sum is stored as null. Parent 10 and
                            // child null give 10, parent 5 and child -5 give null, and both null
                            // stay null.
                            decimal? mergeVkValues = configItemVkValue + childVkValue;
                            configurationItem.Value.VKField[currentVKFieldName.Trim()] = mergeVkValues == 0 ? null : mergeVkValues;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zu übergebendes ConfigurationItem klonen und diesem eine neue ComponentId, die InternalProposalID des übergebenen Angebots sowie diverse Default-Werte zuweisen.
        /// </summary>
        /// <param name="sourceItem">zu klonendes ConfigurationItem.</param>
        /// <param name="proposal">Angebot.</param>
        /// <returns>Geklontes ConfigurationItem.</returns>
        private ConfigurationItem CloneAndInitializeConfigurationItem(ConfigurationItem sourceItem, Proposal proposal)
        {
            // The following assignments give the copy its own identity and detach it from the
            // source's calculation and material data.
            ConfigurationItem item = sourceItem.Clone();

            // A fresh ComponentID comes from the core utils repository.
            item.ComponentID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            item.Proposal = proposal;
            item.InternalProposalID = proposal.InternalProposalID;
            item.ConfigCalculationData = null;
            item.ConfigMaterialData = null;
            // Complement Table ID auch an die ConfigurationItem-Kopie weitergeben
            complementTableService.CopyConfigurationItem(sourceItem, item);
            // bewirkt Nachladung von StammCalculationData
            item.Element.StammCalculationDataItems = null;
            // Loads the stamm calculation item valid at the proposal's ReferenceDate into the
            // element. The repository is resolved with the current identity's startup info.
            DataRepository.Provider.RepositoryFactory.Resolve<IElementsRepository>(null, this.IdentityService.ToCoreStartupInfo()).LoadStammCalculationItem(item.Element, proposal.ReferenceDate);
            // The copy is marked as not being a source configuration, whatever the source's flag
            // was.
            item.IsSourceConfiguration = false;
            return item;
        }

        /// <summary>
        /// Creates a new configuration for the proposal from the items of the construction kit.
        /// </summary>
        /// <param name="proposal">The proposal.</param>
        /// <param name="constructionKitHeader">The construction kit model.</param>
        public CoreErrorInfo InitializeConfigurationFromConstructionKit(Proposal proposal, ConstructionKitHeader constructionKitHeader)
        {
            // The kit is loaded before its MasterStructureType is checked. A kit that is not a
            // main configuration returns an error and leaves proposal.Configuration untouched.
            ConstructionKitService.LoadConstructionKit(constructionKitHeader);
            if (constructionKitHeader.MasterStructureType != MasterStructureType.MainConfiguration)
            {
                return new CoreErrorInfo(new Exception("MasterStructureIsNoMainConfiguration"));
            }

            // Any existing configuration on the proposal is replaced, not merged.
            proposal.Configuration = new Configuration();
            // Walks the kit from its root tree item, creating items under the new configuration's
            // root before the configuration is saved.
            this.CreateConfigurationItemsFromConstructionKitRek(proposal, constructionKitHeader.ConstructionKit.Root.RootTreeItem, proposal.Configuration.Root.RootTreeItem);
            
            this.Save(proposal.Configuration);
            return null;
        }

        /// <summary>
        /// Builds configuration items for a kit node and, recursively, for its children. A node is
        /// copied only when it has a Value valid at the proposal's ReferenceDate, and every copy
        /// gets origin Initial. The created tree item becomes the parent passed to the children, so
        /// children of a skipped node, such as a root without Value, get a null parent id.
        /// </summary>
        private void CreateConfigurationItemsFromConstructionKitRek(
            Proposal proposal, TreeStructureItem<ConstructionKitItem> constructionKitItem, TreeStructureItem<ConfigurationItem> configurationItem)
        {
            TreeStructureItem<ConfigurationItem> configurationTreeItem = null;
            if (constructionKitItem.Value != null && ConfiguratorHelper.MatchToDateLimits(constructionKitItem.Value.DateValidFrom, constructionKitItem.Value.DateValidTo, proposal.ReferenceDate))
            {
                Guid? parentId = null;

                // Property pattern: the parent id is taken only when a parent tree item with a
                // non-null Value exists.
                if (configurationItem is { Value: not null })
                {
                    parentId = configurationItem.Value.ComponentID;
                }

                configurationTreeItem = CreateConfigurationItemFromConstructionKitItem(
                    proposal, constructionKitItem.Value, parentId, TreeStructureItemInsertMode.AddChild, false);
                configurationTreeItem.Value.Origin = (int)ConfigurationItemOrigins.Initial;
            }

            for (int i = 0; i < constructionKitItem.Children.Count; i++)
            {
                this.CreateConfigurationItemsFromConstructionKitRek(proposal, constructionKitItem.Children[i], configurationTreeItem);
            }
        }

        /// <summary>
        /// Loads, compiles and executes the element script of one component. Nothing happens when
        /// the element has no ScriptID or the script cannot be loaded.
        /// </summary>
        private void RunElementScriptForComponent(TreeStructureItem<ConfigurationItem> configurationTreeItem, Proposal proposal)
        {
            var scriptId = configurationTreeItem.Value.Element.ScriptID;
            if (scriptId != null)
            {
                var script = this.ScriptingService.LoadScript((Guid)scriptId, false);
                if (script != null)
                {
                    Project project = null;
                    // The project is loaded only when the proposal is non-null and linked to one;
                    // otherwise the script arguments get a null project.
                    if (proposal is { InternalProjectID: not null })
                    {
                        project = DataRepository.Repository<IProjectsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey((Guid)proposal.InternalProjectID);
                    }
                    var customScriptArgs = new CustomScriptArgs(proposal, project);
                    // Tells the script which component it is running for.
                    customScriptArgs.CurrentConfigurationItemId = configurationTreeItem.Value.ComponentID;
                    // The script is compiled on every call. Any message returned by Errors()
                    // aborts the run with a ScriptingServiceException that lists those errors.
                    var messages = this.ScriptingService.CompileScript(script, null, false, false);
                    if ((messages != null) && messages.Errors().Messages.Any())
                    {
                        throw new ScriptingServiceException($"Error compiling element script '{script.Name}'\n{messages.Errors()}");
                    }

                    // Each run gets a freshly generated script context, and the arguments are
                    // passed as a one-element collection expression.
                    this.ScriptingService.ExecuteScript(ScriptContextBaseFactory.GenerateScriptContextBase(), proposal, script, [customScriptArgs]);
                }
            }
        }

        /// <summary>
        /// Pre-order: a component's script runs before those of its children. Unlike
        /// RunElementScriptsForBranch, there is no construction kit or edit-state filter.
        /// </summary>
        private void RunElementScriptRek(TreeStructureItem<ConfigurationItem> configurationTreeItem, Proposal proposal)
        {
            this.RunElementScriptForComponent(configurationTreeItem, proposal);

            foreach (var subItem in configurationTreeItem.Children)
            {
                this.RunElementScriptRek(subItem, proposal);
            }
        }

        /// <summary>
        /// Runs the script of this component alone, or of its whole subtree when withSubComponents
        /// is true.
        /// </summary>
        public void RunElementScript(TreeStructureItem<ConfigurationItem> configurationTreeItem, Proposal proposal, bool withSubComponents)
        {
            if (withSubComponents)
            {
                this.RunElementScriptRek(configurationTreeItem, proposal);
            }
            else
            {
                this.RunElementScriptForComponent(configurationTreeItem, proposal);
            }
        }

        /// <summary>
        /// Maps an insert mode to the matching serverValidator check, always passing the current
        /// user's IsTraveling flag. Returns true with an empty message on success, otherwise false
        /// with the validator's message.
        /// </summary>
        private bool ValidatePrerequisitesInsertConfigurationItem(
            Proposal proposal, TreeStructureItem<ConfigurationItem> itemsToBeInserted,
            TreeStructureItem<ConfigurationItem> referenceItem, TreeStructureItemInsertMode insertMode, out string errorMessage)
        {
            bool result = false;
            string message = String.Empty;

            switch (insertMode)
            {
                case TreeStructureItemInsertMode.Before:
                {
                    result = this.serverValidator.ValidatePrerequisitesInsertConfigurationItemBefore(proposal, referenceItem, itemsToBeInserted, CurrentLBUser.IsTraveling, out message);
                    break;
                }

                case TreeStructureItemInsertMode.After:
                {
                    result = this.serverValidator.ValidatePrerequisitesInsertConfigurationItemAfter(proposal, referenceItem, itemsToBeInserted, CurrentLBUser.IsTraveling, out message);
                    break;
                }

                case TreeStructureItemInsertMode.AddFirstChild:
                {
                    // The target depends on whether the reference has a parent. With a parent, the
                    // first-child check runs against that parent; at the root, it runs against the
                    // reference itself.
                    if (referenceItem.Parent != null)
                    {
                        // new position will be Sibling first
                        result = this.serverValidator.ValidatePrerequisitesInsertConfigurationItemFirstChild(proposal, referenceItem.Parent, itemsToBeInserted, CurrentLBUser.IsTraveling, out message);
                    }
                    else
                    {
                        // new position will be Child first
                        result = this.serverValidator.ValidatePrerequisitesInsertConfigurationItemFirstChild(proposal, referenceItem, itemsToBeInserted, CurrentLBUser.IsTraveling, out message);
                    }

                    break;
                }

                case TreeStructureItemInsertMode.AddChild:
                {
                    // Both branches pass the reference itself, but to different checks. The
                    // sibling-last check is used when it has a parent, and the last-child check at
                    // the root.
                    if (referenceItem.Parent != null)
                    {
                        // new position will be Sibling last
                        result = this.serverValidator.ValidatePrerequisitesInsertConfigurationItemLast(proposal, referenceItem, itemsToBeInserted, CurrentLBUser.IsTraveling, out message);
                    }
                    else
                    {
                        // new position will be Child last
                        result = this.serverValidator.ValidatePrerequisitesInsertConfigurationItemLastChild(proposal, referenceItem, itemsToBeInserted, CurrentLBUser.IsTraveling, out message);
                    }

                    break;
                }

                // First and Last use the first-child and last-child checks directly on the
                // reference, without any parent test.
                case TreeStructureItemInsertMode.First:
                {
                    result = this.serverValidator.ValidatePrerequisitesInsertConfigurationItemFirstChild(proposal, referenceItem, itemsToBeInserted, CurrentLBUser.IsTraveling, out message);
                    break;
                }

                case TreeStructureItemInsertMode.Last:
                {
                    result = this.serverValidator.ValidatePrerequisitesInsertConfigurationItemLastChild(proposal, referenceItem, itemsToBeInserted, CurrentLBUser.IsTraveling, out message);
                    break;
                }

                // Replace exists only for insertion; the move validation below has no such case.
                case TreeStructureItemInsertMode.Replace:
                {
                    result = this.serverValidator.ValidatePrerequisitesReplaceConfigurationItem(proposal, referenceItem, itemsToBeInserted, CurrentLBUser.IsTraveling, out message);
                    break;
                }

                default:
                {
                    result = false;
                    errorMessage = "selected insertion mode not suported";
                    break;
                }
            }

            if (result)
            {
                errorMessage = string.Empty;
                return true;
            }
            else
            {
                errorMessage = message;
                return false;
            }
        }

        /// <summary>
        /// Uses the same mode mapping as the insert check, with the move variants of the
        /// serverValidator checks. A failure with a message returns false, and a failure with an
        /// empty message throws NotSupportedException.
        /// </summary>
        private bool ValidatePrerequisitesMoveConfigurationItem(
            Proposal proposal, TreeStructureItem<ConfigurationItem> itemToBeMoved, TreeStructureItem<ConfigurationItem> referenceItem,
            TreeStructureItemInsertMode insertMode, out string errorMessage)
        {
            bool result = false;
            string message = string.Empty;

            switch (insertMode)
            {
                case TreeStructureItemInsertMode.Before:
                {
                    result = serverValidator.ValidatePrerequisitesMoveConfigurationItemBefore(proposal, referenceItem, itemToBeMoved, CurrentLBUser.IsTraveling, out message);
                    break;
                }

                case TreeStructureItemInsertMode.After:
                {
                    result = serverValidator.ValidatePrerequisitesMoveConfigurationItemAfter(proposal, referenceItem, itemToBeMoved, CurrentLBUser.IsTraveling, out message);
                    break;
                }

                case TreeStructureItemInsertMode.AddFirstChild:
                {
                    if (referenceItem.Parent != null)
                    {
                        // new position will be Sibling first
                        result = serverValidator.ValidatePrerequisitesMoveConfigurationItemFirstChild(proposal, referenceItem.Parent, itemToBeMoved, CurrentLBUser.IsTraveling, out message);
                    }
                    else
                    {
                        // new position will be Child first
                        result = serverValidator.ValidatePrerequisitesMoveConfigurationItemFirstChild(proposal, referenceItem, itemToBeMoved, CurrentLBUser.IsTraveling, out message);
                    }

                    break;
                }

                case TreeStructureItemInsertMode.AddChild:
                {
                    if (referenceItem.Parent != null)
                    {
                        // new position will be Sibling last
                        result = serverValidator.ValidatePrerequisitesMoveConfigurationItemLast(proposal, referenceItem, itemToBeMoved, CurrentLBUser.IsTraveling, out message);
                    }
                    else
                    {
                        // new position will be Child last
                        result = serverValidator.ValidatePrerequisitesMoveConfigurationItemLastChild(proposal, referenceItem, itemToBeMoved, CurrentLBUser.IsTraveling, out message);
                    }

                    break;
                }

                case TreeStructureItemInsertMode.First:
                {
                    result = serverValidator.ValidatePrerequisitesMoveConfigurationItemFirstChild(proposal, referenceItem, itemToBeMoved, CurrentLBUser.IsTraveling, out message);
                    break;
                }

                case TreeStructureItemInsertMode.Last:
                {
                    result = serverValidator.ValidatePrerequisitesMoveConfigurationItemLastChild(proposal, referenceItem, itemToBeMoved, CurrentLBUser.IsTraveling, out message);
                    break;
                }

                // Replace and any other unlisted mode end here. Since message is still empty, the
                // code after the switch throws NotSupportedException.
                default:
                {
                    result = false;
                    errorMessage = "selected insertion mode not suported";
                    break;
                }
            }

            if (result)
            {
                errorMessage = string.Empty;
                return true;
            }
            else if (!string.IsNullOrEmpty(message))
            {
                errorMessage = message;
                return false;
            }
            else
            {
                // Thrown for any failed check that produced no message, with that empty message as
                // its text.
                throw new NotSupportedException(message);
            }
        }

        /// <summary>
        /// Loads the custom definition values of the item's element through the elements
        /// repository.
        /// </summary>
        private void LoadElementCustomDefinitionValues(TreeStructureItem<ConfigurationItem> configurationTreeItem)
        {
            IdentityService.Repository<IElementsRepository>().LoadCustomDefinitionValues(configurationTreeItem.Value.Element);
        }
    }
}
