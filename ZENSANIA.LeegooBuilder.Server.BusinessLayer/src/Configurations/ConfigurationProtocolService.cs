/*
 * Records an audit log of changes to proposals, configuration items, calculation data, global
 * attributes and component documents, and reads that log back for display. Each public Create…
 * method checks the system setting and clears a pending-entry list held in session data. It then
 * runs Check… helpers that compare change-tracker original values with current values and queue
 * entries through AddToProtocol. SaveProtocol assigns IDs and writes the queue. Which properties
 * are logged is set by protocol definitions kept in global cache, and comments entered beforehand
 * are attached to matching entries when they are queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ConfigurationProtocol = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ConfigurationProtocol;
using PersistenceConfigurationItemHelper = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration.ConfigurationItemHelper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations
{
    /// <summary>
    /// Definitions and definition infos live in global cache data, while pending entries and
    /// pending comments live in session data, so one session's queue is kept apart from another's
    /// in the same cache service.
    /// </summary>
    [IsScriptRelevant]
    public class ConfigurationProtocolService: ServiceBase, IConfigurationProtocolService
    {
    #region private properties

        /// <summary>
        /// Only the exact setting value "1" turns logging on; any other value, including null or
        /// "true", leaves every Create… method returning null at once.
        /// </summary>
        private bool IsProtocolEnabled => _sysSettingsService.GetParameterValue(SysSettingsParameter.ConfigurationProtocol) == "1";

        /// <summary>
        /// Loaded lazily and shared through global cache data, so this property is the in-memory
        /// copy that the protocol methods read and that SaveConfigurationProtocolDefinitionInfos
        /// edits before saving.
        /// </summary>
        private SystemProtocols ProtocolDefinitions
        {
            get
            {
                // A cache miss, or a null stored by the setter, sends the read back to the
                // repository and stores the loaded result again.
                var result = _cachingService.GlobalData.Get<SystemProtocols>(ProtocolDefinitionsIdentifier);
                if (result == null)
                {
                    // Uses the data repository with the identity's startup info, not the
                    // identity-scoped repository used elsewhere in this class.
                    result = DataRepository.Repository<ISystemProtocolsRepository>(IdentityService.ToCoreStartupInfo()).Load();
                    _cachingService.GlobalData.Store(ProtocolDefinitionsIdentifier, result);
                }
                return result;
            }
            // Assigning null here is how GetConfigurationProtocolDefinitionInfos forces the next
            // read to reload definitions from the repository.
            set => _cachingService.GlobalData.Store(ProtocolDefinitionsIdentifier, value);
        }

        /// <summary>
        /// Built once by GetConfigurationProtocolDefinitionInfos and reused from global cache;
        /// LoadProtocol uses it to split stored property names back into class and property parts.
        /// </summary>
        private List<ConfigurationProtocolDefinitionInfo> ProtocolDefinitionInfos
        {
            get
            {
                var result = _cachingService.GlobalData.Get<List<ConfigurationProtocolDefinitionInfo>>(ProtocolDefinitionInfosIdentifier);
                if (result == null)
                {
                    // The null-conditional keeps a null catalogue from throwing here; a null
                    // result is stored and rebuilt on the next access.
                    result = GetConfigurationProtocolDefinitionInfos()?.ToList();
                    _cachingService.GlobalData.Store(ProtocolDefinitionInfosIdentifier, result);
                }
                return result;
            }
        }

        /// <summary>
        /// Pending entries for the current save; ClearProtocol empties the returned list,
        /// AddToProtocol fills it and SaveProtocol writes it out.
        /// </summary>
        private List<ConfigurationProtocol> ConfigurationProtocolItems
        {
            get
            {
                // A list is created and stored only when session data holds none, so the first
                // Create… call in a session starts with an empty queue.
                var result = _cachingService.SessionData.Get<List<ConfigurationProtocol>>(ConfigurationProtocolItemsIdentifier);
                if (result == null)
                {
                    result = new List<ConfigurationProtocol>();
                    _cachingService.SessionData.Store(ConfigurationProtocolItemsIdentifier, result);
                }
                return result;
            }
        }
        /// <summary>
        /// Resolved from the component context on first use and then kept in the field, so the
        /// proposal service is not needed at construction time.
        /// </summary>
        private IProposalService ProposalService => _proposalService ?? (_proposalService = _componentContext.Resolve<IProposalService>());

        /// <summary>
        /// Comments registered by AddConfigurationProtocolComment before a save; AddToProtocol
        /// looks them up by action, full property name and reference ID.
        /// </summary>
        private List<ConfigurationProtocolInfo> CacheProtocolInfosForComments
        {
            get
            {
                // Same lazy create-and-store pattern as the pending-entry list, so callers never
                // receive null.
                var result = _cachingService.SessionData.Get<List<ConfigurationProtocolInfo>>(ConfigurationProtocolInfosForCommentsIdentifier);
                if (result == null)
                {
                    result = new List<ConfigurationProtocolInfo>();
                    _cachingService.SessionData.Store(ConfigurationProtocolInfosForCommentsIdentifier, result);
                }
                return result;
            }
        }

    #endregion

    #region Services
        private readonly IServerValidator _serverValidator;
        private readonly ISysSettingsService _sysSettingsService;
        private readonly IComponentContext _componentContext;
        private readonly ICachingService _cachingService;

        /// <summary>
        /// Filled only by the ProposalService property; stays null until the first access.
        /// </summary>
        private IProposalService _proposalService;

        // Caching
        // GlobalData
        private const string ProtocolDefinitionsIdentifier = "ProtocolDefinitions";
        /// <summary>
        /// Cache keys; the first two are used with GlobalData and the last two with SessionData,
        /// and each key pairs with one property above.
        /// </summary>
        private const string ProtocolDefinitionInfosIdentifier = "ProtocolDefinitionInfos";

        // SessionData
        private const string ConfigurationProtocolItemsIdentifier = "ConfigurationProtocolItems";
        private const string ConfigurationProtocolInfosForCommentsIdentifier = "ConfigurationProtocolInfosForComments";

        /// <summary>
        /// The proposal service is not injected here and is resolved later through the component
        /// context.
        /// </summary>
        public ConfigurationProtocolService(IServerValidator serverValidator, ISysSettingsService sysSettingsService, IComponentContext componentContext, IIdentityService identityService, ICachingService cachingService) : base(identityService)
        {
            _serverValidator = serverValidator;
            _sysSettingsService = sysSettingsService;
            _componentContext = componentContext;
            _cachingService = cachingService;
        }
    #endregion

        /// <summary>
        /// Returns display rows for every stored entry of the proposal, with class and property
        /// names split out and, where the referenced component is found in the configuration tree,
        /// its position and description filled in. Entries whose reference is not in the tree are
        /// dropped.
        /// </summary>
        public IEnumerable<ConfigurationProtocolInfo> LoadProtocol(Guid internalProposalID)
        {
            // Entries are loaded before the proposal so the lookup does not depend on which
            // proposal is current in the session.
            var configurationProtocolItems = IdentityService.Repository<IConfigurationProtocolsRepository>().LoadByProposal(internalProposalID);

            // Belade the proposal with configuration items
            var proposal = ProposalService.CurrentProposal;
            // Reuses the session's current proposal only when it is the requested one; otherwise
            // it is loaded without its configuration, which the next step loads if missing.
            if (proposal == null || proposal.InternalProposalID != internalProposalID)
            {
                proposal = ProposalService.GetProposal(internalProposalID, false);
            }

            if (proposal.Configuration == null)
            {
                ProposalService.LoadConfiguration(proposal, false, false);
            }

            var culture = IdentityService.LoginLanguage;

            var configurationProtocolInfos = new List<ConfigurationProtocolInfo>();
            foreach (var configurationProtocol in configurationProtocolItems)
            {
                // Ermittlung der ProtocolDefinition
                // ... mit ProtocolAction
                var protocolDefinitionInfo = ProtocolDefinitionInfos.FirstOrDefault(item => item.FullPropertyName == configurationProtocol.PropertyName && item.ProtocolAction == configurationProtocol.ProtocolAction);
                // Exact match on full name and action first, e.g. a stored
                // "ConfigurationItem.Quantity" with action CHG matches the catalogue row for
                // Quantity.
                var propertyName = protocolDefinitionInfo?.PropertyName;
                // ... nur klassenname
                if (protocolDefinitionInfo == null)
                {
                    // Fallback for names not in the catalogue, such as per-attribute names:
                    // "ConfiguratorAttribute.Color" with CHG matches the ConfiguratorAttribute row
                    // by its class prefix. The first catalogue row whose class name prefixes the
                    // stored name wins.
                    protocolDefinitionInfo = ProtocolDefinitionInfos.FirstOrDefault(item => configurationProtocol.PropertyName.StartsWith(item.ClassName) && item.ProtocolAction == configurationProtocol.ProtocolAction);
                    if (protocolDefinitionInfo != null)
                    {
                        // Strips the class prefix and dot, so "ConfiguratorAttribute.Color" yields
                        // property name "Color"; a name equal to the bare class name is left
                        // unchanged.
                        propertyName = configurationProtocol.PropertyName.Replace($"{protocolDefinitionInfo.ClassName}.", "");
                    }
                }

                var protocolInfo = new ConfigurationProtocolInfo()
                {
                    NewValue = configurationProtocol.NewValue,
                    OldValue = configurationProtocol.OldValue,
                    PropertyName = propertyName,
                    ClassName = protocolDefinitionInfo?.ClassName,
                    ProtocolAction = protocolDefinitionInfo?.ProtocolAction,
                    TimeStampUTC = configurationProtocol.CreateDate,
                    ReferenceID = configurationProtocol.ReferenceID,
                    Creator = configurationProtocol.Creator,
                    Information = configurationProtocol.Information,
                    ConfigurationProtocolID = configurationProtocol.ConfigurationProtocolID,
                    Comment = configurationProtocol.Comment,
                    Language = configurationProtocol.Language
                };
                configurationProtocolInfos.Add(protocolInfo);
            }

            // Die wenigen nicht eindeutig zuzuweisenden Einträge entfernen
            var insertItems = new List<ConfigurationProtocolInfo>();
            // When the configuration is still null after loading, no entry is enriched or removed.
            if (proposal.Configuration != null)
            {
                foreach (var protocolInfo in configurationProtocolInfos)
                {
                    // Proposal-level entries and entries without a reference are kept as they are,
                    // with no position or description.
                    if (protocolInfo.ClassName != "Proposal" && protocolInfo.ReferenceID != null)
                    {
                        // Searches the whole tree for the node whose component ID equals the
                        // entry's reference.
                        var targetNode = proposal.Configuration
                            .FindInDepth(item => item.Value.ComponentID == protocolInfo.ReferenceID);
                        if (targetNode != null)
                        {
                            // Löschen eines Components müssen wir anders betrachten.
                            if (protocolInfo.ProtocolAction == ProtocolAction.DEL && protocolInfo.ClassName == "ConfigurationItem")
                            {
                                // For a deleted item the reference is the parent component and the
                                // old value holds the deleted element's internal ID, as written by
                                // CreateProtocolForDeletedConfigurationItem. If the old value is
                                // not a Guid, position and description stay empty.
                                var success = Guid.TryParse(protocolInfo.OldValue, out var elementId);
                                if (success)
                                {
                                    var element = IdentityService.Repository<IElementsRepository>().LoadByPrimaryKey(elementId);
                                    if (element != null)
                                    {
                                        IdentityService.Repository<IElementDictionaryEntriesRepository>().LoadElementDictionaryToElement(element);
                                    }
                                    // The deleted item has no node of its own, so its position is
                                    // the parent's path with ".x" appended, e.g. "1.2" becomes
                                    // "1.2.x".
                                    protocolInfo.Position = $"{targetNode.PathAsString}.x";
                                    // Information carries a per-language description for free or
                                    // specially described items; otherwise the element's
                                    // dictionary description in the login language is used.
                                    if (!string.IsNullOrEmpty(protocolInfo.Information))
                                    {
                                        protocolInfo.Description = protocolInfo.Information;
                                    }
                                    else
                                    {
                                        protocolInfo.Description = element?.Description(culture);
                                    }
                                    // The element ID has served its purpose, so it is cleared
                                    // rather than shown as an old value.
                                    protocolInfo.OldValue = null;
                                }
                            }
                            else
                            {
                                // Substituted description takes precedence over the plain
                                // description when it is non-empty.
                                protocolInfo.Position = targetNode.PathAsString;
                                protocolInfo.Description = string.IsNullOrEmpty(targetNode.Value.SubstitutedDescription) ? targetNode.Value.Description : targetNode.Value.SubstitutedDescription;
                            }

                            // Global attribute entries get a readable property name taken from the
                            // node's attribute list.
                            if (protocolInfo.ClassName == "ConfiguratorAttribute")
                            {
                                if (targetNode.Value.GlobalAttributes == null)
                                {
                                    // Attributes are loaded on demand only when the node has none
                                    // yet.
                                    PersistenceConfigurationItemHelper.LoadGlobalAttributes(targetNode?.Value, IdentityService.ToCoreStartupInfo());
                                }

                                // Matches on the attribute name left after prefix stripping, e.g.
                                // "Color".
                                var globalAttribute = targetNode.Value.GlobalAttributes?.FirstOrDefault(item => item.Name == protocolInfo.PropertyName);
                                if (globalAttribute != null)
                                {
                                    // Uses the attribute's string form as the displayed property
                                    // name.
                                    protocolInfo.PropertyName = $"{globalAttribute}";
                                }
                            }

                        }
                        else
                        {
                            // The referenced component is no longer in the configuration, so the
                            // entry cannot be placed and is collected for removal.
                            insertItems.Add(protocolInfo);
                        }
                    }
                }
            }
            // Returns all built rows except the unplaced ones.
            return configurationProtocolInfos.Except(insertItems);
        }

        /// <summary>
        /// Logs changed configuration items, their calculation data and their edit-state var
        /// fields, then saves; returns null when logging is off or nothing was queued, otherwise
        /// the repository's save result.
        /// </summary>
        public CoreErrorInfo CreateProtocolForConfiguration(Configuration configuration)
        {
            // Wenn Protokoll-Funktion nicht aktiv dann tue nichts
            if (!IsProtocolEnabled)
            {
                return null;
            }

            // Cache leeren
            ClearProtocol();

            // Prüfungen durchführen
            foreach (var configurationItem in configuration.ToList())
            {
                // Prüfe Positionsdaten
                CheckComponent(configurationItem);

                // Prüfe ggf. gesetzte Kalkulationsdaten
                CheckCalculationData(configurationItem);

                // Prüfe allgemeine Merkmale
                if (configurationItem.ComponentVarfields != null)
                {
                    // Both current var fields and the collection's deleted items are checked, so a
                    // removed edit-state field can still produce an entry.
                    foreach (var componentVarField in configurationItem.ComponentVarfields)
                    {
                        CheckComponentVarField(componentVarField, configurationItem);
                    }

                    foreach (var componentVarField in configurationItem.ComponentVarfields.DeletedItems)
                    {
                        CheckComponentVarField(componentVarField, configurationItem);
                    }
                }
            }

            // Protokoll speichern
            return SaveProtocol();
        }

        /// <summary>
        /// Queues one or more DEL entries for a removed item under its parent's ID, with the
        /// element ID as old value, which LoadProtocol later turns into a "parent.x" position and a
        /// description.
        /// </summary>
        public CoreErrorInfo CreateProtocolForDeletedConfigurationItem(ConfigurationItem configurationItem)
        {
            // Wenn Protokoll-Funktion nicht aktiv dann tue nichts
            if (!IsProtocolEnabled)
            {
                return null;
            }

            // Ermittlung der ProtocolDefinition
            var protocolDefinition = ProtocolDefinitions.FirstOrDefault(item => item.PropertyName == "ConfigurationItem" && item.ProtocolAction == ProtocolAction.DEL);
            // Logging deletions needs a "ConfigurationItem" DEL definition that is not disabled.
            if (protocolDefinition == null || protocolDefinition.ProtocolMode == ConfigurationProtocolMode.Disabled)
            {
                return null;
            }

            // Cache leeren
            ClearProtocol();

            // The queue is already cleared at this point, so a failed mode check leaves it empty
            // without saving anything.
            if (!CheckProtocolMode(protocolDefinition.ProtocolMode, configurationItem))
            {
                return null;
            }

            // An item without a parent has no node to record the entry against, so nothing is
            // logged.
            if (configurationItem.ParentID == null)
            {
                return null;
            }

            // Freie Positionen oder bei Ap über eine andere Bennenung geliefert hasAnySpecializedDescription (redundante Freie-Position-ID)
            if ((configurationItem.IsFreeItem || configurationItem.HasAnySpecializedDescription) && configurationItem.Dictionary != null && configurationItem.Dictionary.Any())
            {
                // One entry per dictionary language, each with its language and description as
                // Information, so the log keeps the free text of the removed item.
                foreach (var description in configurationItem.Dictionary)
                {
                    // The last argument passes the item's own component ID for comment lookup, so
                    // a comment registered for the deleted item attaches even though the entry
                    // references the parent.
                    AddToProtocol(protocolDefinition, configurationItem.ParentID.Value, configurationItem.InternalElementID, null, description.Language, description.Description, configurationItem.ComponentID);
                }
            }
            else
            {
                // Items with no dictionary text get one entry with no language or information;
                // LoadProtocol then falls back to the element's own description.
                AddToProtocol(protocolDefinition, configurationItem.ParentID.Value, configurationItem.InternalElementID, null, null, null, configurationItem.ComponentID);
            }

            // Protokoll speichern
            return SaveProtocol();
        }

        /// <summary>
        /// Removes stored entries referencing this component, or, by default, every component in
        /// its branch; returns null when logging is off, the item has no proposal ID or all
        /// deletions succeed.
        /// </summary>
        public CoreErrorInfo DeleteProtocolEntriesForConfigurationItem(ConfigurationItem configurationItem, bool withoutSubItems = false)
        {
            // Wenn Protokoll-Funktion nicht aktiv dann tue nichts
            if (!IsProtocolEnabled)
            {
                return null;
            }

            if (configurationItem?.InternalProposalID == null)
            {
                return null;
            }

            if (withoutSubItems)
            {
                // Only entries whose ReferenceID equals this item's component ID are removed.
                return IdentityService.Repository<IConfigurationProtocolsRepository>().DeleteByReferenceID(configurationItem.ComponentID);
            }
            else
            {
                // Stops at the first repository error and returns it; deletions already done for
                // earlier branch items are not undone here.
                var items = configurationItem.TreeItem.Branch().ToList();
                foreach (var item in items)
                {
                    var result = IdentityService.Repository<IConfigurationProtocolsRepository>().DeleteByReferenceID(item.ComponentID);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Logs changed proposal fields first, saves them, and only then logs the configuration, so
        /// configuration changes are recorded only when the proposal save returned no error.
        /// </summary>
        public CoreErrorInfo CreateProtocolForProposal(Proposal proposal)
        {
            // Wenn Protokoll-Funktion nicht aktiv dann tue nichts
            if (!IsProtocolEnabled)
            {
                return null;
            }

            // Stays null when the proposal itself is unchanged, letting the configuration step
            // run.
            CoreErrorInfo coreErrorInfo = null;
            // Die Angebotsnull wurde nicht erzeugt
            if (proposal.ChangeTracker.State != ObjectState.Unchanged)
            {
                // Cache leeren
                ClearProtocol();

                const string classNameProposal = "Proposal";
                // Prefix filter picks up definitions such as "Proposal.ReferenceDate" and
                // "Proposal.StatusBA".
                var proposalProtocolDefinitions = ProtocolDefinitions.Where(item => item.PropertyName.StartsWith(classNameProposal));

                foreach (var protocolDefinition in proposalProtocolDefinitions)
                {
                    if (!CheckProtocolMode(protocolDefinition.ProtocolMode, proposal))
                    {
                        continue;
                    }

                    // Update
                    // Änderungen am Angebot
                    if (protocolDefinition.ProtocolAction == ProtocolAction.CHG && proposal.ChangeTracker.State == ObjectState.Updated)
                    {
                        // Strips the class prefix, e.g. "Proposal.StatusBA" becomes "StatusBA",
                        // which is the key used in OriginalValues and for GetValue.
                        var propertyName = protocolDefinition.PropertyName.Replace(classNameProposal + ".", string.Empty);
                        if (proposal.ChangeTracker.OriginalValues.ContainsKey(propertyName))
                        {
                            var oldValue = proposal.ChangeTracker.OriginalValues[propertyName];
                            var newValue = proposal.GetValue(propertyName);
                            // Object equality avoids logging a property that was touched but set
                            // back to its old value.
                            if (!Equals(oldValue, newValue))
                            {
                                AddToProtocol(protocolDefinition, proposal.InternalProposalID, oldValue, newValue);
                            }
                        }
                    }
                }

                // Protokoll speichern
                coreErrorInfo = SaveProtocol();
            }

            // CreateProtocolForConfiguration clears the queue again, which is fine because the
            // proposal entries were already written by the save above.
            if (proposal.Configuration != null && coreErrorInfo == null)
            {
                coreErrorInfo = CreateProtocolForConfiguration(proposal.Configuration);
            }

            return coreErrorInfo;
        }

        /// <summary>
        /// Logs manual changes to an item's global attributes under the "ConfiguratorAttribute" CHG
        /// definition; the mode check is done against the item, not the individual attributes.
        /// </summary>
        public CoreErrorInfo CreateProtocolForGlobalAttributes(ConfigurationItem configurationItem)
        {
            // Wenn Protokoll-Funktion nicht aktiv dann tue nichts
            if (!IsProtocolEnabled)
            {
                return null;
            }

            // Ermittlung der ProtocolDefinition
            var protocolDefinition = ProtocolDefinitions.FirstOrDefault(item => item.PropertyName == "ConfiguratorAttribute" && item.ProtocolAction == ProtocolAction.CHG);
            // A missing definition and a failed mode check both return before the queue is
            // cleared.
            if (protocolDefinition == null || !CheckProtocolMode(protocolDefinition.ProtocolMode, configurationItem))
            {
                return null;
            }

            // Cache leeren
            ClearProtocol();

            // Prüfungen durchführen
            foreach (var attribute in configurationItem.GlobalAttributes)
            {
                // The full attribute list is passed along so added or removed attributes can be
                // compared against their siblings of the same type.
                CheckGlobalAttribute(attribute, protocolDefinition, configurationItem.GlobalAttributes);
            }

            // Protokoll speichern
            return SaveProtocol();
        }

        /// <summary>
        /// Logs addition or deletion of a document attached to a component; edits to an existing,
        /// unchanged-state document produce nothing.
        /// </summary>
        public CoreErrorInfo CreateProtocolForComponentDocument(ComponentDocument componentDocument, Proposal proposal, bool isDeleted)
        {
            // Wenn Protokoll-Funktion nicht aktiv dann tue nichts
            if (!IsProtocolEnabled)
            {
                return null;
            }

            if (componentDocument?.ComponentID == null)
            {
                return null;
            }

            // Only the two cases that can match an ADD or DEL definition go on; everything else
            // returns null without touching the queue.
            if (isDeleted || componentDocument.ChangeTracker.State == ObjectState.Added)
            {
                // The node may be null when there is no proposal or configuration; the mode check
                // then passes only for AllowAll.
                var targetNode = proposal?.Configuration?.FindInDepth(item => item.ComponentID == componentDocument.ComponentID);

                // Cache leeren
                ClearProtocol();

                const string classNameComponentDocument = "ComponentDocument";
                var componentDocumentProtocolDefinitions = ProtocolDefinitions.Where(item => item.PropertyName.StartsWith(classNameComponentDocument));

                foreach (var protocolDefinition in componentDocumentProtocolDefinitions)
                {
                    // Each definition is checked against the component's node, so release and
                    // appendix modes depend on the item the document belongs to.
                    if (!CheckProtocolMode(protocolDefinition.ProtocolMode, targetNode))
                    {
                        continue;
                    }

                    // Lets through only ADD definitions for a newly added document and DEL
                    // definitions for a deleted one; an added document that is also flagged
                    // deleted matches both.
                    if (protocolDefinition.ProtocolAction != ProtocolAction.ADD || componentDocument.ChangeTracker.State != ObjectState.Added)
                    {
                        if (protocolDefinition.ProtocolAction != ProtocolAction.DEL || !isDeleted)
                        {
                            continue;
                        }
                    }

                    // The document type's name goes into Information and the document's language
                    // into Language; the entry references the component, with no old or new value.
                    AddToProtocol(protocolDefinition, componentDocument.ComponentID.Value, null, null, componentDocument.Language, componentDocument.DocumentType.ToString());
                }

                // Protokoll speichern
                return SaveProtocol();
            }

            return null;
        }

        /// <summary>
        /// Das Protokoll in die Datenbank bringen.
        /// </summary>
        /// <returns>Kann null sein, oder ein ErrorInfo-Objekt</returns>
        private CoreErrorInfo SaveProtocol()
        {
            // An empty queue returns null without calling the repository, so callers see no error
            // and no write.
            if (!ConfigurationProtocolItems.Any())
            {
                return null;
            }

            // One new ID per queued entry, assigned in list order, so newGuids must hold at least
            // Count values.
            var newGuids = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(ConfigurationProtocolItems.Count);
            var index = 0;
            foreach (var protocolItem in ConfigurationProtocolItems)
            {
                protocolItem.ConfigurationProtocolID = newGuids[index];
                index++;
            }

            // Gespeicherten Datensatz für Kommentare aus dem Cache entfernen
            CacheProtocolInfosForComments.RemoveAll(item => item.ProtocolAction != ProtocolAction.DEL || item.FullPropertyName != "ConfigurationItem");

            // Before this save, comments were pruned from the cache except those for
            // ConfigurationItem DEL entries, so those deletion comments stay available for later
            // saves while all others are used up.
            return IdentityService.Repository<IConfigurationProtocolsRepository>().Save(ConfigurationProtocolItems);
        }

        /// <summary>
        /// Das Protokoll aus dem Cache leeren.
        /// </summary>
        private void ClearProtocol()
        {
            ConfigurationProtocolItems.Clear();
        }

        /// <summary>
        /// Uses the definition's action text and full property name, e.g.
        /// "ConfigurationItem.Quantity".
        /// </summary>
        private void AddToProtocol(SystemProtocolFields protocolDefinition, Guid referenceID, object oldValue, object newValue, string language = null, string information = null, Guid? commentReferenceID = null)
        {
            // Comment lookup key defaults to the reference ID when no separate comment reference
            // is passed.
            AddToProtocol(protocolDefinition.Action, protocolDefinition.PropertyName, referenceID, oldValue, newValue, language, information, commentReferenceID);
        }

        /// <summary>
        /// Builds one entry, skips it when a matching one is already queued, attaches a pending
        /// comment if one fits, and appends it to the queue.
        /// </summary>
        private void AddToProtocol(string action, string propertyName, Guid referenceID, object oldValue, object newValue, string language = null, string information = null, Guid? commentReferenceID = null)
        {
            // Dates go through CommonUtils' conversion instead of the default DateTime.ToString,
            // so both sides are stored in the same text form.
            if (oldValue is DateTime dt1)
            {
                oldValue = CommonUtils.ConvertCustomValueDateTimeToString(dt1);
            }

            if (newValue is DateTime dt2)
            {
                newValue = CommonUtils.ConvertCustomValueDateTimeToString(dt2);
            }

            // Old and new values are stored as text; null stays null.
            var configurationProtocolItem = new ConfigurationProtocol()
            {
                Action = action,
                PropertyName = propertyName,
                ReferenceID = referenceID,
                OldValue = oldValue?.ToString(),
                NewValue = newValue?.ToString(),
                Information = information,
                Language = language
            };

            // Ist ein identischer Eintrag schon vorhanden
            if (ConfigurationProtocolItems.Any(item => item.IsMatching(configurationProtocolItem)))
            {
                // A matching entry is already queued, so nothing is added and no comment lookup is
                // done.
                return;
            }
            else
            {
                // Vorhandene Kommentare hinzufügen
                if (Enum.TryParse(action, out ProtocolAction result))
                {
                    // Action text that does not parse as ProtocolAction skips the comment lookup,
                    // and the entry is queued without a comment.
                    var commentProtocolInfo = FindCommentProtocolInfo(result, propertyName, commentReferenceID ?? referenceID);
                    if (commentProtocolInfo != null)
                    {
                        configurationProtocolItem.Comment = commentProtocolInfo.Comment;
                    }
                }

                // Appended in call order, which is also the order in which SaveProtocol hands out
                // IDs.
                ConfigurationProtocolItems.Add(configurationProtocolItem);
            }
        }

        /// <summary>
        /// Queues CHG entries for manually changed item properties and ADD entries for manually
        /// added items; DEL definitions are ignored here because deletions are logged by
        /// CreateProtocolForDeletedConfigurationItem.
        /// </summary>
        private void CheckComponent(ConfigurationItem configurationItem)
        {
            if (configurationItem.ChangeTracker.State == ObjectState.Unchanged)
            {
                return;
            }

            const string classNameConfigurationItem = "ConfigurationItem";
            // Matches both the bare "ConfigurationItem" ADD and DEL definitions and the
            // "ConfigurationItem.X" property definitions.
            var itemProtocolDefinitions = ProtocolDefinitions.Where(item => item.PropertyName.StartsWith(classNameConfigurationItem));

            foreach (var protocolDefinition in itemProtocolDefinitions)
            {
                if (!CheckProtocolMode(protocolDefinition.ProtocolMode, configurationItem))
                {
                    continue;
                }

                // Update
                // Änderungen an Position
                if (protocolDefinition.ProtocolAction == ProtocolAction.CHG && configurationItem.ChangeTracker.State == ObjectState.Updated)
                {
                    // E.g. "ConfigurationItem.Posno" becomes "Posno", the key used in
                    // OriginalValues.
                    var propertyName = protocolDefinition.PropertyName.Replace(classNameConfigurationItem + ".", string.Empty);
                    // A property is logged only when the tracker recorded an original value and
                    // the change counts as manual.
                    if (configurationItem.ChangeTracker.OriginalValues.ContainsKey(propertyName) && IsManuallySet(configurationItem, propertyName))
                    {
                        var oldValue = configurationItem.ChangeTracker.OriginalValues[propertyName];
                        var newValue = configurationItem.GetValue(propertyName);
                        if (!Equals(oldValue, newValue))
                        {
                            // The entry references the item itself, unlike deletions, which
                            // reference the parent.
                            AddToProtocol(protocolDefinition, configurationItem.ComponentID, oldValue, newValue);
                        }
                    }
                }

                // New
                // neu erfasste Info auf einer Position 
                else if (protocolDefinition.ProtocolAction == ProtocolAction.ADD && configurationItem.ChangeTracker.State == ObjectState.Added)
                {
                    // Items added by other origins are not logged, even with an ADD definition
                    // enabled.
                    if (configurationItem.Origin == ConfigurationItemOrigins.Manually)
                    {
                        AddToProtocol(protocolDefinition, configurationItem.ComponentID, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Fixed-list properties always count as manual; any other property counts as manual when
        /// either its current or its original value source is Manually.
        /// </summary>
        private bool IsManuallySet(ConfigurationItem configurationItem, string propertyName)
        {
            // TechnicalData returns true here before the switch.
            if (propertyName.Equals(nameof(ConfigurationItem.TechnicalData)))
            {
                return true;
            }

            switch (propertyName)
            {
                case nameof(ConfigurationItem.TechnicalData):
                case nameof(ConfigurationItem.BU01):
                case nameof(ConfigurationItem.BU02):
                case nameof(ConfigurationItem.ItemNumber):
                    return true;
                case nameof(ConfigurationItem.EditState):
                case nameof(ConfigurationItem.F01):
                case nameof(ConfigurationItem.F02):
                case nameof(ConfigurationItem.F03):
                case nameof(ConfigurationItem.F04):
                case nameof(ConfigurationItem.F05):
                case nameof(ConfigurationItem.F06):
                case nameof(ConfigurationItem.F07):
                case nameof(ConfigurationItem.F08):
                case nameof(ConfigurationItem.F09):
                case nameof(ConfigurationItem.F10):
                case nameof(ConfigurationItem.F11):
                case nameof(ConfigurationItem.F12):
                case nameof(ConfigurationItem.F13):
                case nameof(ConfigurationItem.F14):
                case nameof(ConfigurationItem.F15):
                case nameof(ConfigurationItem.F16):
                case nameof(ConfigurationItem.F17):
                case nameof(ConfigurationItem.F18):
                case nameof(ConfigurationItem.F19):
                case nameof(ConfigurationItem.F20):
                    return true;
                default:
                    // E.g. Quantity is not in the lists, so it is logged only if the helper
                    // reports a manual source before or after the change.
                    return ConfigurationItemHelper.GetValueSourceFromConfigurationItemProperty(configurationItem, propertyName) == PropertyValueSource.Manually ||
                           ConfigurationItemHelper.GetOriginalValueSourceFromConfigurationItemProperty(configurationItem, propertyName) == PropertyValueSource.Manually;
            }
        }

        /// <summary>
        /// Logs edit-state changes stored as var fields; other var field types and fields of newly
        /// added items produce nothing.
        /// </summary>
        private void CheckComponentVarField(ComponentVarField componentVarField, ConfigurationItem configurationItem)
        {
            // Newly added items are skipped because CheckComponent already records their addition
            // as a whole.
            if (configurationItem == null || configurationItem.State() == ObjectState.Added)
            {
                return;
            }

            if (componentVarField.ChangeTracker.State == ObjectState.Unchanged)
            {
                return;
            }

            // Bei den Edit-States die Ausnahme bzgl. RT und TB - wurde freigegeben
            if (componentVarField.VarFieldType == (int)VarFieldType.EditState)
            {
                // The edit-state definition is shared with the property-based check, so one
                // setting controls both.
                const string fullPropertyNameEditState = "ConfigurationItem.EditState";
                // Matches by name only, so the first definition with this name is used whatever
                // its action.
                var protocolDefinition = ProtocolDefinitions.FirstOrDefault(item => item.PropertyName.Equals(fullPropertyNameEditState));
                if (protocolDefinition == null || !CheckProtocolMode(protocolDefinition.ProtocolMode, configurationItem))
                {
                    return;
                }

                const string propertyName = nameof(ComponentVarField.VarFieldData);
                // A missing original value leaves oldValue null, so a newly set edit state is
                // logged as null to the new value.
                componentVarField.ChangeTracker.OriginalValues.TryGetValue(propertyName, out var oldValue);
                var newValue = componentVarField.GetValue(propertyName);

                if (!Equals(oldValue, newValue))
                {
                    AddToProtocol(protocolDefinition, configurationItem.ComponentID, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Logs changed calculation fields of an existing item against per-column
        /// "CalculationData.X" CHG definitions.
        /// </summary>
        private void CheckCalculationData(ConfigurationItem configurationItem)
        {
            if (configurationItem == null || configurationItem.State() == ObjectState.Added)
            {
                return;
            }

            // Items with no calculation data are skipped before definitions are looked up.
            if (configurationItem.ConfigCalculationData == null || !configurationItem.ConfigCalculationData.Any())
            {
                return;
            }

            const string classNameCalculationData = "CalculationData";
            // Keyed by full name for direct lookup; ToDictionary throws if two CHG definitions
            // share a name, so each such name must occur once.
            var calculationDataProtocolDefinitions =
                ProtocolDefinitions.Where(item => item.PropertyName.StartsWith(classNameCalculationData) && item.ProtocolAction == ProtocolAction.CHG && item?.ProtocolMode != ConfigurationProtocolMode.Disabled)
                    .ToDictionary(item => item.PropertyName, item => item);
            foreach (var configCalculationDataitem in configurationItem.ConfigCalculationData)
            {
                if (configCalculationDataitem.ChangeTracker.State == ObjectState.Unchanged)
                {
                    continue;
                }

                // Only fields flagged as modified are compared.
                var modifiedFields = configCalculationDataitem.CalculationFields.Where(item => item.Value.IsModified);
                foreach (var calculationFieldKeyValuePair in modifiedFields)
                {
                    // E.g. a field named Discount is looked up as "CalculationData.Discount";
                    // fields without such a definition are skipped.
                    var propertyName = $"{classNameCalculationData}.{calculationFieldKeyValuePair.Value.FieldName}";
                    if (!calculationDataProtocolDefinitions.ContainsKey(propertyName))
                    {
                        continue;
                    }

                    var protocolDefinition = calculationDataProtocolDefinitions[propertyName];
                    if (!CheckProtocolMode(protocolDefinition.ProtocolMode, configurationItem))
                    {
                        continue;
                    }

                    var oldValue = calculationFieldKeyValuePair.Value.OriginalValue;
                    var newValue = calculationFieldKeyValuePair.Value.Value;
                    if (Equals(oldValue, newValue))
                    {
                        continue;
                    }

                    // Calculation rows without a component ID cannot be referenced and are skipped
                    // silently.
                    if (configCalculationDataitem.ComponentID != null)
                    {
                        AddToProtocol(protocolDefinition, configCalculationDataitem.ComponentID.Value, oldValue, newValue);
                    }
                }
            }
        }

        /// <summary>
        /// Queues an entry for a manually changed global attribute: a value change for updated
        /// ones, or the joined value set of its attribute type for added or removed ones.
        /// </summary>
        private void CheckGlobalAttribute(GlobalAttribute attribute, SystemProtocolFields protocolDefinition, GlobalAttributes globalAttributes)
        {
            if (attribute.ChangeTracker.State == ObjectState.Unchanged)
            {
                return;
            }

            if (attribute.ComponentID == null)
            {
                return;
            }

            // An attribute also counts as manual when its original ValueSource equalled 9, so
            // changes made while it was still manual are kept.
            var isManuallySet = attribute.IsValueManually;
            if (!isManuallySet && attribute.ChangeTracker.OriginalValues.TryGetValue(nameof(GlobalAttribute.ValueSource), out var valueSource))
            {
                if (valueSource != null)
                {
                    // Equals on the boxed original value compares against the int 9.
                    isManuallySet = valueSource.Equals(9);
                }
            }

            // Attributes set by any other source are not logged.
            if (!isManuallySet)
            {
                return;
            }

            // Per-attribute name, e.g. "ConfiguratorAttribute.Color";
            // AddConfigurationProtocolComment builds the same name so comments can match.
            var actionName = protocolDefinition.PropertyName + "." + attribute.Name;
            // Uses the entity's State() result here, while the inner check reads the change
            // tracker's State.
            if (attribute.State() == ObjectState.Updated)
            {
                // Es ist irgendein Feld geändert worden
                if (attribute.ChangeTracker.OriginalValues.TryGetValue(nameof(GlobalAttribute.AttributeValue), out var oldValue) || attribute.ChangeTracker.State == ObjectState.Added)
                {
                    // Compares text forms, so a missing original value (null) differs from any
                    // non-null new value.
                    var oldValueString = oldValue?.ToString();
                    var newValueString = attribute.AttributeValue;

                    if (oldValueString != newValueString)
                    {
                        // AddToProtocol muss direkt gemacht werden um auch in besonderen Fällen der Selectliste 
                        // ... ein Protokoll ohne Manipulation machen zu können.
                        AddToProtocol(protocolDefinition.Action, actionName, attribute.ComponentID.Value, oldValueString, newValueString);
                    }
                }
            }
            else if (attribute.State() == ObjectState.Added || attribute.State() == ObjectState.Deleted)
            {
                // Schreibe nur auf der ersten Globalattribut-Edtiti des gleichen Attributetyps einen Protokolleintrag
                var oldValues = globalAttributes.Where(x => x.ConfiguratorAttributeID == attribute.ConfiguratorAttributeID && x.State() != ObjectState.Added)
                                                .Select(item => item.AttributeValue).Distinct().ToList();

                // Old set excludes newly added siblings and new set excludes deleted ones, both
                // taken from attributes of the same configurator attribute type.
                var newValues = globalAttributes.Where(x => x.ConfiguratorAttributeID == attribute.ConfiguratorAttributeID && x.State() != ObjectState.Deleted)
                                                .Select(item => item.AttributeValue).Distinct().ToList();

                // Distinct values joined by '|'; e.g. existing "A" and "B" plus an added "C" give
                // old "A|B" and new "A|B|C". An empty set gives null.
                var oldValue = oldValues.Count > 0 ? string.Join('|', oldValues) : null;
                var newValue = newValues.Count > 0 ? string.Join('|', newValues) : null;

                // AddToProtocol muss direkt gemacht werden um auch in besonderen Fällen der Selectliste 
                // ... ein Protokoll ohne Manipulation machen zu können.
                AddToProtocol(protocolDefinition.Action, actionName, attribute.ComponentID.Value, oldValue, newValue);
            }
        }

        /// <summary>
        /// Builds the full catalogue of what can be logged, every row disabled by default, then
        /// overlays the modes stored in the definitions so the result reflects the saved settings.
        /// </summary>
        public IEnumerable<ConfigurationProtocolDefinitionInfo> GetConfigurationProtocolDefinitionInfos()
        {
            // Number of leading calculation-data columns skipped before any column becomes a
            // loggable field.
            const int labelColumnSize = 7;
            var protocolDefinitionInfos = new List<ConfigurationProtocolDefinitionInfo>();

            // ConfigurationItem-Erfassbare Daten
            var className = "ConfigurationItem";
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.ADD);
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.DEL);
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.Quantity));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.Aoselect));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.BU01));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.BU02));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.CostGroup));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.CurBuy));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.Deliver1));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.Deliver2));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.DeliverTyp1));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.DeliverTyp2));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.Incoterm));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.ItemNumber));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.Posno));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.PricePeriod));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.PricePerPiece));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.TechnicalData));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.WeightPerPiece));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.EditState));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F01));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F02));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F03));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F04));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F05));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F06));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F07));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F08));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F09));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F10));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F11));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F12));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F13));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F14));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F15));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F16));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F17));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F18));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F19));
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, nameof(ConfigurationItem.F20));

            // Globales Merkmal
            className = "ConfiguratorAttribute";
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG);

            // Kalkulationsdaten
            className = "CalculationData";
            var columns = IdentityService.Repository<ICalculationDataAdminRepository>().GetCalculationDataColumns(CalculationDataTableType.Configuration);
            // Columns after the first seven become CHG rows, except four named columns.
            foreach (var column in columns.Skip(labelColumnSize))
            {
                // EqualsAny from the common extensions is used for the exclusion list.
                if (!column.ColumnName.EqualsAny("GUEVON", "GUEBIS", "PASSIV", "BEMERKUNG"))
                {
                    AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, column.ColumnName);
                }
            }

            // Proposal-Erfassbare Daten
            className = "Proposal";
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, "ReferenceDate");
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.CHG, "StatusBA");

            className = "ComponentDocument";
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.ADD);
            AddProtocolDefinitionInfo(protocolDefinitionInfos, className, ProtocolAction.DEL);

            // Flag ErfasseProtokoll in ConfiguratonProtocolDefinitionInfos hinzufügen
            ProtocolDefinitions = null;
            // ProtocolDefinitions was set to null just above, so this read reloads the definitions
            // from the repository instead of reusing the cached copy.
            foreach (var systemProtocolFields in ProtocolDefinitions)
            {
                // Stored definitions without a catalogue row, e.g. for a removed column or a
                // per-attribute name, are ignored here.
                var protocolDefinitionInfo = protocolDefinitionInfos.FirstOrDefault(item => item.FullPropertyName == systemProtocolFields.PropertyName && item.ProtocolAction == systemProtocolFields.ProtocolAction);
                if (protocolDefinitionInfo != null)
                {
                    protocolDefinitionInfo.ProtocolMode = systemProtocolFields.ProtocolMode;
                    protocolDefinitionInfo.ProtocolCommentMode = systemProtocolFields.ProtocolCommentMode;
                }
            }

            return protocolDefinitionInfos;
        }

        /// <summary>
        /// Rows start disabled for both logging and comments; enabling comes only from stored
        /// definitions.
        /// </summary>
        private void AddProtocolDefinitionInfo(List<ConfigurationProtocolDefinitionInfo> definitionInfos, string className, ProtocolAction action, string propertyName = null)
        {
            definitionInfos.Add(new ConfigurationProtocolDefinitionInfo()
            {
                ClassName = className,
                PropertyName = propertyName,
                ProtocolAction = action,
                ProtocolMode = ConfigurationProtocolMode.Disabled,
                ProtocolCommentMode = ProtocolCommentMode.Disabled
            });
        }

        /// <summary>
        /// Die Protokoll-Definitionen speichern.
        /// </summary>
        /// <param name="configurationProtocolDefinitionInfos"></param>
        /// <returns>CoreErrorInfo oder null</returns>
        public CoreErrorInfo SaveConfigurationProtocolDefinitionInfos(IEnumerable<ConfigurationProtocolDefinitionInfo> configurationProtocolDefinitionInfos)
        {
            // Updates the cached definitions in place, adding one for any catalogue row not yet
            // stored.
            foreach (var definitionInfo in configurationProtocolDefinitionInfos)
            {
                // Matches on full name and action, the same key used when the catalogue is built.
                var protocolDefinition = ProtocolDefinitions.FirstOrDefault(item => item.PropertyName == definitionInfo.FullPropertyName && item.ProtocolAction == definitionInfo.ProtocolAction);
                if (protocolDefinition == null)
                {
                    protocolDefinition = new SystemProtocolFields()
                    {
                        PropertyName = definitionInfo.FullPropertyName,
                        ProtocolAction = definitionInfo.ProtocolAction
                    };
                    ProtocolDefinitions.Add(protocolDefinition);
                }

                protocolDefinition.ProtocolMode = definitionInfo.ProtocolMode;
                protocolDefinition.ProtocolCommentMode = definitionInfo.ProtocolCommentMode;

                // Disabled definitions are marked for deletion instead of being stored with a
                // disabled mode, so a missing definition means disabled.
                if (protocolDefinition.ProtocolMode == ConfigurationProtocolMode.Disabled)
                {
                    protocolDefinition.MarkAsDeleted();
                }
            }

            // Only definitions still in Added state need new IDs; existing ones keep theirs.
            var addedSystemProtocolFields = ProtocolDefinitions.Where(item => item.State() == ObjectState.Added).ToList();
            if (addedSystemProtocolFields.Any())
            {
                var newGuids = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(addedSystemProtocolFields.Count);

                var index = 0;
                foreach (var addedSystemProtocolField in addedSystemProtocolFields)
                {
                    addedSystemProtocolField.SystemProtocolFieldsID = newGuids[index];
                    index++;
                }
            }

            const string className = "CalculationData";
            // Every stored calculation-data definition is rechecked, not only the ones passed in.
            var modifiedClassNames = ProtocolDefinitions.Where(item => item.PropertyName.StartsWith(className)).ToList();
            if (modifiedClassNames.Any())
            {
                var columns = IdentityService.Repository<ICalculationDataAdminRepository>().GetCalculationDataColumns(CalculationDataTableType.Configuration);
                foreach (var modifiedClassName in modifiedClassNames)
                {
                    // E.g. "CalculationData.Discount" yields "Discount"; this relies on the name
                    // having the class prefix plus a dot.
                    var columnName = modifiedClassName.PropertyName.Substring(className.Length + 1);
                    // Column names are compared ignoring case; definitions for columns no longer
                    // present are marked for deletion.
                    if (columns.All(item => !item.ColumnName.Equals(columnName, StringComparison.OrdinalIgnoreCase)))
                    {
                        modifiedClassName.MarkAsDeleted();
                    }
                }
            }
                    
            // The whole cached list is saved, including added, changed and deleted definitions.
            return IdentityService.Repository<ISystemProtocolsRepository>().Save(ProtocolDefinitions);
        }

        /// <summary>
        /// Deletes chosen stored entries after the validator approves; returns the validator's
        /// message wrapped as an error, null when nothing is found to delete, or the save result.
        /// </summary>
        public CoreErrorInfo DeleteProtocolEntries(Guid internalProposalID, bool runningInTravelMode, IEnumerable<ConfigurationProtocolInfo> protocolInfos)
        {
            var configurationProtocolInfos = protocolInfos?.ToList();

            var proposal = ProposalService.GetProposal(internalProposalID, false);
            // Validation runs before any entry is loaded and receives the materialized list, which
            // may be null.
            if (!_serverValidator.ValidatePrerequisitesDeleteProtocolEntries(proposal, runningInTravelMode, configurationProtocolInfos, out var errorMessage))
            {
                return new CoreErrorInfo(new BusinessLayerException(errorMessage));
            }

            var protocolsToDelete = new List<ConfigurationProtocol>();
            if (configurationProtocolInfos != null)
            {
                foreach (var configurationProtocolInfo in configurationProtocolInfos)
                {
                    if (configurationProtocolInfo.ConfigurationProtocolID != null)
                    {
                        // Infos without an ID, or whose ID no longer exists, are skipped.
                        var configurationProtocol = IdentityService.Repository<IConfigurationProtocolsRepository>().LoadByPrimaryKey(configurationProtocolInfo.ConfigurationProtocolID.Value);
                        if (configurationProtocol != null)
                        {
                            protocolsToDelete.Add(configurationProtocol);
                        }
                    }
                }
            }

            if (!protocolsToDelete.Any())
            {
                return null;
            }

            foreach (var protocol in protocolsToDelete)
            {
                protocol.MarkAsDeleted();    
            }
            // Marked entries are removed in one repository save.
            return IdentityService.Repository<IConfigurationProtocolsRepository>().Save(protocolsToDelete);
        }

        /// <summary>
        /// Deletes every stored entry for the proposal regardless of the logging setting; a null
        /// proposal or an empty log returns null.
        /// </summary>
        public CoreErrorInfo DeleteProtocolForProposal(Proposal proposal)
        {
            if (proposal == null)
            {
                return null;
            }

            // ToList materializes the loaded entries before they are marked.
            var protocolsToDelete = IdentityService.Repository<IConfigurationProtocolsRepository>().LoadByProposal(proposal.InternalProposalID).ToList();
            if (!protocolsToDelete.Any())
            {
                return null;
            }

            foreach (var protocol in protocolsToDelete)
            {
                protocol.MarkAsDeleted();
            }
            return IdentityService.Repository<IConfigurationProtocolsRepository>().Save(protocolsToDelete);
        }

        /// <summary>
        /// Decides for one item whether a definition's mode allows logging.
        /// </summary>
        private bool CheckProtocolMode(ConfigurationProtocolMode configurationProtocolMode, ConfigurationItem configurationItem)
        {
            switch (configurationProtocolMode)
            {
                case ConfigurationProtocolMode.Disabled:
                    return false;
                case ConfigurationProtocolMode.AllowAll:
                    return true;
                case ConfigurationProtocolMode.OnlyReleased:
                    // Release is read from the item's EditStateWasReleased flag; a null item
                    // fails.
                    return configurationItem != null && configurationItem.EditStateWasReleased;
                case ConfigurationProtocolMode.OnlyAppendix:
                    // Appendix is decided by the item's proposal; an item without a proposal
                    // fails.
                    return configurationItem?.Proposal != null && configurationItem.Proposal.IsAppendix;
            }

            // Any other mode value gives false.
            return false;
        }

        /// <summary>
        /// Proposal overload: release is taken from the proposal's fixed status instead of an
        /// item's edit state.
        /// </summary>
        private bool CheckProtocolMode(ConfigurationProtocolMode configurationProtocolMode, Proposal proposal)
        {
            switch (configurationProtocolMode)
            {
                case ConfigurationProtocolMode.Disabled:
                    return false;
                case ConfigurationProtocolMode.AllowAll:
                    return true;
                case ConfigurationProtocolMode.OnlyReleased:
                    // Only the Released fixed status passes; every other status fails.
                    return proposal != null && proposal.StatusFixed == (int)ProposalStatusFixedEnum.Released;
                case ConfigurationProtocolMode.OnlyAppendix:
                    return proposal != null && proposal.IsAppendix;
            }

            return false;
        }

        /// <summary>
        /// Registers a comment to attach to entries produced by the next save, either for each
        /// given configuration item or for the proposal; returns false on the first failed
        /// registration or when neither target is given.
        /// </summary>
        public bool AddConfigurationProtocolComment(ProtocolCommentSettings protocolCommentSettings)
        {
            var protocolDefinitionInfo = protocolCommentSettings.ProtocolDefinitionInfo;

            // Wir Löschen die Comment-Liste für jeden neuen Aufruf
            CacheProtocolInfosForComments.Clear();

            // Configuration items take precedence: when the list is present the proposal is not
            // considered, and an empty list returns true without adding comments.
            if (protocolCommentSettings.ConfigurationItems != null)
            {
                foreach (var configurationItem in protocolCommentSettings.ConfigurationItems)
                {
                    Guid? referenceID;
                    // ADD comments use Guid.Empty, which FindCommentProtocolInfo treats as
                    // matching any reference ID.
                    if (protocolDefinitionInfo.ProtocolAction == ProtocolAction.ADD)
                    {
                        referenceID = Guid.Empty;
                    }
                    else
                    {
                        referenceID = configurationItem.ComponentID;
                    }

                    // The attribute name, when given, replaces the definition's property name so
                    // the comment matches a per-attribute entry.
                    var success = AddComment(protocolDefinitionInfo, referenceID, protocolCommentSettings.Comment, protocolCommentSettings.ConfiguratorAttributeInfo?.Name);
                    if (!success)
                    {
                        return false;
                    }
                }

                // Comments added before a failure stay in the cache.
                return true;
            }

            // The proposal's ID is the reference used by proposal-level entries.
            if (protocolCommentSettings.Proposal != null)
            {
                Guid? referenceID = protocolCommentSettings.Proposal.InternalProposalID;
                return AddComment(protocolDefinitionInfo, referenceID, protocolCommentSettings.Comment);
            }

            return false;
        }

        /// <summary>
        /// Caches one comment keyed by action, full property name and reference, replacing an
        /// earlier one for the same key; fails on a missing definition, a missing reference or an
        /// empty comment.
        /// </summary>
        private bool AddComment(ConfigurationProtocolDefinitionInfo protocolDefinitionInfo, Guid? referenceID, string comment, string propertyName = null)
        {
            // An empty comment is rejected rather than cached.
            if (protocolDefinitionInfo == null || referenceID == null || string.IsNullOrEmpty(comment))
            {
                return false;
            }

            var configurationProtocolInfo = new ConfigurationProtocolInfo
            {
                ProtocolAction = protocolDefinitionInfo.ProtocolAction,
                ClassName = protocolDefinitionInfo.ClassName,
                PropertyName = propertyName ?? protocolDefinitionInfo.PropertyName,
                ReferenceID = referenceID,
                Comment = comment
            };
            // Wenn es schon einen Kommentar gibt aus dem Cache löschen
            var existingConfigurationProtocolInfo = FindCommentProtocolInfo(configurationProtocolInfo.ProtocolAction, configurationProtocolInfo.FullPropertyName, configurationProtocolInfo.ReferenceID);
            // Lookup can also find a Guid.Empty entry for the same action and name, which is then
            // replaced as well.
            if (existingConfigurationProtocolInfo != null)
            {
                CacheProtocolInfosForComments.Remove(existingConfigurationProtocolInfo);
            }

            // Neuen Kommentar hinzufügen
            CacheProtocolInfosForComments.Add(configurationProtocolInfo);
            return true;
        }

        /// <summary>
        /// Finds the pending comment for an entry; a cached comment with reference Guid.Empty
        /// matches any reference ID.
        /// </summary>
        private ConfigurationProtocolInfo FindCommentProtocolInfo(ProtocolAction? protocolAction, string fullPropertyName, Guid? referenceID)
        {
            // Find returns the first match in insertion order, so an earlier wildcard comment can
            // win over a later one with the exact reference.
            return CacheProtocolInfosForComments.Find(item =>
                item.FullPropertyName == fullPropertyName &&
                item.ProtocolAction == protocolAction &&
                (item.ReferenceID == referenceID || item.ReferenceID == Guid.Empty));
        }
    }
}
