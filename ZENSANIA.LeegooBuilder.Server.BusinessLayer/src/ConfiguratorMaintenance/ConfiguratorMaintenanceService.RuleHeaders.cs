/*
 * Manages the rule headers of the configurator held in ConfiguratorItem, along with a few related
 * maintenance helpers. Headers are either attribute rules keyed by ConfiguratorAttributeID or
 * structure item rules keyed by MasterStructureItemID. Create and delete calls first ask
 * _serverValidator, then use AttributeRuleBuilder and save through the rule headers repository.
 * They hand back a lazy filtered view of ConfiguratorItem.RuleHeaders. SaveRuleHeader fits the
 * validity range around the neighbouring headers before saving, then flags a client refresh. The
 * refresh helpers share ClientConfiguratorLogicRefreshModes, so each refresh mode is added, and
 * its event published, at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance
{
    /// <summary>
    /// Provides functionalities to handle configurator maintenance.
    /// </summary>
    public partial class ConfiguratorMaintenanceService : ServiceBase, IConfiguratorMaintenanceService
    {
        #region Attribute


        /// <summary>
        /// Gibt die Regelkopfinformationen in einem Paket zurück.
        /// </summary>
        /// <param name="ruleHeader"></param>
        /// <returns></returns>
        private ConfiguratorRuleHeaderInfo GetRuleHeaderInfo(RuleHeader ruleHeader)
        {
            // Packs a header for the client. Condition rows are built for every header. Assignment
            // infos and the assignment collection depend on the logic type, and any type other
            // than AttributeRule is handled as a structure item rule.
            ConfiguratorRuleHeaderInfo ruleHeaderInfo = new ConfiguratorRuleHeaderInfo();

            AttributeRuleBuilder rb = new AttributeRuleBuilder(ruleHeader, IdentityService, _dbFactory);
            ruleHeaderInfo.ConfiguratorConditionRows = rb.BuildConditionRows();
            if (ruleHeader.RuleHeaderLogicType == RuleHeaderLogicType.AttributeRule)
            {
                ruleHeaderInfo.RuleAssignmentInfos = rb.BuildAttributeAssignmentInfos();
                ruleHeaderInfo.AttributeRuleAssignments = new AttributeRuleAssignments(ruleHeader.AttributeRuleAssignments);
            }
            else
            {
                ruleHeaderInfo.RuleAssignmentInfos = rb.BuildStructureItemAssignmentInfos();
                ruleHeaderInfo.StructureItemRuleAssignments = new StructureItemRuleAssignments(ruleHeader.StructureItemRuleAssignments);
            }
            // Carries the header's LogicID so the info can later be matched back to its header
            // when it is saved.
            ruleHeaderInfo.LogicID = ruleHeader.LogicID;
            return ruleHeaderInfo;
        }

        #region Condition
        /// <summary>
        /// Create new RuleHeader for Attribute
        /// </summary>
        /// <param name="configuratorAttributeID"></param>
        /// <param name="ruleHeaders"></param>
        /// <returns></returns>
        public CoreErrorInfo CreateAttributeRuleHeader(Guid configuratorAttributeID, out IEnumerable<RuleHeader> ruleHeaders, out Guid newRuleHeaderID)
        {
            // A null message means the prerequisites hold. Any other value is the error text
            // returned to the caller.
            string errorMsg = _serverValidator.ValidatePrerequisitesCreateAttributeRuleHeader(ConfiguratorItem, configuratorAttributeID, ActiveConfiguratorVersionItem.Version);

            if (errorMsg != null)
            {
                // On failure both out values are cleared, so callers must check the returned error
                // before using them.
                ruleHeaders = null;
                newRuleHeaderID = Guid.Empty;
                return new CoreErrorInfo(new BusinessLayerException(errorMsg));
            }

            RuleHeader newRuleHeader = AttributeRuleBuilder.GetNewRuleHeader(configuratorAttributeID, true, ConfiguratorItem, ActiveConfiguratorVersionItem?.Version);
            // The new header's LogicID is returned so the caller can select it, e.g. in a list
            // that now holds one more header for this attribute.
            newRuleHeaderID = newRuleHeader.LogicID;

            // Saves the configurator's whole RuleHeaders collection, not only the new header.
            var errorInfo = IdentityService.Repository<IRuleHeadersRepository>().Save(ConfiguratorItem.RuleHeaders);
            // The LINQ Where is deferred, so the sequence reflects the collection at the time it
            // is enumerated. It is set even when the save returned an error.
            ruleHeaders = ConfiguratorItem.RuleHeaders.Where(header => header.ConfiguratorAttributeID == configuratorAttributeID);

            return errorInfo;
        }

        /// <summary>
        /// Delete RuleHeader of Attribut
        /// </summary>
        /// <param name="configuratorAttributeID"></param>
        /// <param name="ruleHeaderID"></param>
        /// <param name="ruleHeaders"></param>
        /// <returns></returns>
        public CoreErrorInfo DeleteAttributeRuleHeader(Guid configuratorAttributeID, Guid ruleHeaderID, out IEnumerable<RuleHeader> ruleHeaders)
        {
            // The true flag marks an attribute rule. Only when the delete reports no error are the
            // remaining headers of the attribute returned; otherwise the caller gets null.
            CoreErrorInfo errorInfo = DeleteRuleHeader(ruleHeaderID, true);
            ruleHeaders = null;
            if (errorInfo == null)
            {
                ruleHeaders = ConfiguratorItem.RuleHeaders.Where(header => header.ConfiguratorAttributeID == configuratorAttributeID);
            }
            return errorInfo;
        }

        /// <summary>
        /// Create new RuleHeader fpr structure item
        /// </summary>
        /// <param name="masterStructureItemID"></param>
        /// <param name="ruleHeaders"></param>
        /// <returns></returns>
        public CoreErrorInfo CreateStructureItemRuleHeader(Guid masterStructureItemID, out IEnumerable<RuleHeader> ruleHeaders, out Guid newRuleHeaderID)
        {
            string errorMsg;

            // Looks up the structure item in the construction kit tree by its
            // MasterStructureItemID and hands that item to the validator together with the active
            // version.
            if (!_serverValidator.ValidatePrerequisitesCreateStructureItemRuleHeader(ConfiguratorItem, ConfiguratorItem.ConstructionKitHeader.ConstructionKit.FindInDepth(item => item.Value.MasterStructureItemID == masterStructureItemID), ActiveConfiguratorVersionItem.Version,
                out errorMsg))
            {
                ruleHeaders = null;
                newRuleHeaderID = Guid.Empty;
                return new CoreErrorInfo(new BusinessLayerException(errorMsg));
            }

            // The false flag makes the builder create a structure item rule rather than an
            // attribute rule.
            RuleHeader newRuleHeader = AttributeRuleBuilder.GetNewRuleHeader(masterStructureItemID, false, ConfiguratorItem, ActiveConfiguratorVersionItem.Version);
            newRuleHeaderID = newRuleHeader.LogicID;
            // As with attribute rules, the whole collection is saved, and the returned view is a
            // deferred filter on MasterStructureItemID.
            var errorInfo = IdentityService.Repository<IRuleHeadersRepository>().Save(ConfiguratorItem.RuleHeaders);
            ruleHeaders = ConfiguratorItem.RuleHeaders.Where(header => header.MasterStructureItemID == masterStructureItemID);

            return errorInfo;
        }

        /// <summary>
        /// Delete RuleHeader of structure definition
        /// </summary>
        /// <param name="masterStructureItemID"></param>
        /// <param name="ruleHeaderID"></param>
        /// <param name="ruleHeaders"></param>
        /// <returns></returns>

        public CoreErrorInfo DeleteStructureItemRuleHeader(Guid masterStructureItemID, Guid ruleHeaderID, out IEnumerable<RuleHeader> ruleHeaders)
        {
            // On error ruleHeaders stays null; on success it is a deferred view of the headers
            // still attached to the structure item.
            CoreErrorInfo errorInfo = DeleteRuleHeader(ruleHeaderID, false);
            ruleHeaders = null;
            if (errorInfo == null)
            {
                ruleHeaders = ConfiguratorItem.RuleHeaders.Where(header => header.MasterStructureItemID == masterStructureItemID);
            }
            return errorInfo;
        }

        /// <summary>
        /// Delete RuleHeader of Attribute or Structure definition
        /// </summary>
        /// <param name="ruleHeaderID"></param>
        /// <param name="isAttributeRule"></param>
        /// <returns></returns>
        private CoreErrorInfo DeleteRuleHeader(Guid ruleHeaderID, bool isAttributeRule)
        {
            string errorMsg;
            // Unlike the create methods, a failed check here is wrapped in a plain Exception.
            if (!_serverValidator.ValidatePrerequisitesDeleteRuleHeader(ConfiguratorItem, ruleHeaderID, out errorMsg))
            {
                return new CoreErrorInfo(new Exception(errorMsg));
            }

            // The builder is bound to the header found by LogicID. The deletion itself is then
            // carried out against the configurator by the builder.
            AttributeRuleBuilder rb = new AttributeRuleBuilder(ConfiguratorItem.RuleHeaders.FirstOrDefault(item => item.LogicID == ruleHeaderID), IdentityService, _dbFactory);
            return rb.DeleteRuleHeader(IdentityService, ConfiguratorItem);
        }

        #endregion

        internal Guid GetNewGuid()
        {
            // Draws the id from the core utils repository of DataRepository, not from
            // IdentityService.
            return DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
        }

        /// <summary>
        /// Save RuleHeader
        /// </summary>
        /// <param name="ruleHeader"></param>
        /// <param name="ruleHeaderInfo"></param>
        /// <returns></returns>
        public CoreErrorInfo SaveRuleHeader(RuleHeader ruleHeader, ConfiguratorRuleHeaderInfo ruleHeaderInfo)
        {
            // The using declaration disposes the stopwatch when the method exits, so the timing
            // covers every return path.
            using var sw = new DebugStopWatch(nameof(SaveRuleHeader));

            // Looked up before the range is adjusted, so the bounds currently stored for this
            // header can be resolved next.
            var existingRuleHeader = ConfiguratorItem?.RuleHeaders?.FirstOrDefault(item => item.LogicID == ruleHeader.LogicID);

            // The overlap adjustment runs only if at least one bound is non-blank. A header with
            // both bounds blank is saved without checking neighbours.
            if (!string.IsNullOrWhiteSpace(ruleHeader.ValidFrom) || !string.IsNullOrWhiteSpace(ruleHeader.ValidTo))
            {
                (string currentValidFrom, string currentValidTo) = ResolveStoredValidityBounds(existingRuleHeader, ruleHeader);

                // Every other header of the same logic type and the same attribute or structure
                // item counts as a neighbour whose period the new range must not overlap. The
                // header itself is left out by LogicID, so its own stored period never blocks it.
                var otherRules = ConfiguratorItem?.RuleHeaders?
                    .Where(item => item.LogicID != ruleHeader.LogicID
                        && item.RuleHeaderLogicType == ruleHeader.RuleHeaderLogicType
                        && (ruleHeader.RuleHeaderLogicType == RuleHeaderLogicType.AttributeRule
                            ? item.ConfiguratorAttributeID == ruleHeader.ConfiguratorAttributeID
                            : item.MasterStructureItemID == ruleHeader.MasterStructureItemID))
                    .Select(item => (item.ValidFrom, item.ValidTo));

                (ruleHeader.ValidFrom, ruleHeader.ValidTo) = ConfiguratorHelper.EnsureConfiguratorValidityRangeWithoutOverlap(
                    ruleHeader.ValidFrom,
                    ruleHeader.ValidTo,
                    otherRules,
                    ActiveConfiguratorVersionItem?.Version,
                    currentValidFrom,
                    currentValidTo);
            }

            // If the configurator holds a different instance with the same LogicID, the adjusted
            // bounds are copied onto it. This keeps the in-memory collection in line with what is
            // saved.
            var headerInConfigurator = ConfiguratorItem?.RuleHeaders?.FirstOrDefault(item => item.LogicID == ruleHeader.LogicID);
            if (headerInConfigurator != null && !ReferenceEquals(headerInConfigurator, ruleHeader))
            {
                headerInConfigurator.ValidFrom = ruleHeader.ValidFrom;
                headerInConfigurator.ValidTo = ruleHeader.ValidTo;
            }

            // Only the passed header is saved here. A save error returns at once, before the rule
            // info is applied or any refresh is flagged.
            var errorInfo = IdentityService.Repository<IRuleHeadersRepository>().Save(ruleHeader);

            if (errorInfo != null)
            {
                return errorInfo;
            }

            if (ruleHeaderInfo != null)
            {
                // Switches to the instance held by the configurator so the builder updates the
                // collection's own header. If none is found, the update is skipped and the method
                // goes on as a success.
                ruleHeader = ConfiguratorItem.RuleHeaders.FirstOrDefault(item => item.LogicID == ruleHeader.LogicID);

                if (ruleHeader != null)
                {
                    AttributeRuleBuilder rb = new AttributeRuleBuilder(ruleHeader, IdentityService, _dbFactory);
                    errorInfo = rb.UpdateRuleHeaderWithRuleHeaderInfo( ruleHeaderInfo);
                }
            }

            if (errorInfo != null)
            {
                return errorInfo;
            }

            // The header and its rule info are already saved at this point. A failure here only
            // changes the result reported to the caller.
            try
            {
                SetAttributesAndLogicChanged();
            }
            catch (IncompleteAttributeLogicException iale)
            {
                // An IncompleteAttributeLogicException raised while flagging the refresh is
                // returned as a BusinessLayerException with the message key
                // MSG_IncompleteAttributeRule.
                return new CoreErrorInfo(new BusinessLayerException("MSG_IncompleteAttributeRule", iale));
            }

            return null;
        }

        /// <summary>
        /// Setzt den Freigabestatus der angegebenen Regeln. Es werden nur die Regeln geändert, die im Zeitintervall der Konfiguratorversion liegen und die angegebene Logiktyp haben.
        /// </summary>
        /// <param name="logicType"></param>
        /// <param name="releaseStatus"></param>
        /// <returns></returns>
        public CoreErrorInfo SetReleaseStatusOfRules(RuleHeaderLogicType logicType, ConfiguratorReleaseStatus releaseStatus)
        {
            // Selects only headers of the given logic type whose validity range matches the active
            // version per MatchToLimits. ToList fixes the selection before the status is changed
            // in memory.
            List<RuleHeader> affectedRules = ConfiguratorItem.RuleHeaders.Where(item => ConfiguratorHelper.MatchToLimits(item.ValidFrom, item.ValidTo, ActiveConfiguratorVersionItem.Version) && item.RuleHeaderLogicType == logicType).ToList();

            foreach (RuleHeader rule in affectedRules)
            {
                rule.ConfiguratorReleaseStatus = releaseStatus;
            }
            // Saves just the changed headers. The list can be empty when no header matches.
            return IdentityService.Repository<IRuleHeadersRepository>().Save(affectedRules);
        }
        #endregion Attribute   
       
        #region Regel

        /// <summary>
        /// Gibt die für ConfiguratorLogic benutzten Systemvariablen mit ihrer Übersetzung zurück.
        /// </summary>
        /// <param name="isLookupSubstitution"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetSystemVariablesForConfiguratorLogic(bool isLookupSubstitution)
        {
            // Starts from the generated configurator system variables and then adjusts the set to
            // the logic editor's needs.
            Dictionary<string, string> systemVariables = new SubstitutionFieldListBuilder().GenerateConfiguratorSystemVariables(true);
            if (!isLookupSubstitution)
            {
                // TRUE, meaning always fulfilled, is offered only when the list is not for a
                // lookup substitution.
                systemVariables.Add("TRUE", "AlwaysFulfilled");
            }
            // Dictionary.Add throws if a key already exists, so the generated set must not already
            // contain any of these Self or ConfiguratorItem keys.
            systemVariables.Add("Self.Name", "NameOfActiveAttribute");
            systemVariables.Add("Self.Value", "ValueOfActiveAttribute");
            systemVariables.Add("Self.ID", "InternalIdOfActiveAttribute");
            systemVariables.Add("Self.ElementID", "ElementIdOfActiveStructureItem");
            systemVariables.Add("Self.MasterStructureItemID", "InternalIdOfActiveStructureItem");
            systemVariables.Add("ConfiguratorItem.Name", "ConfiguratorName");
            systemVariables.Add("ConfiguratorItem.Version", "ConfiguratorVersion");
            // Remove returns false without throwing if a key is absent, so these removals are
            // harmless when the generator omits the entries.
            systemVariables.Remove("ConfigurationItem.CalculationFactor");
            systemVariables.Remove("ConfigurationItem.CalculationResults");
            systemVariables.Remove("ConfigurationItem.CalculationTextResults");

            return systemVariables;
        }

        #endregion Regel

        /// <summary>
        /// Only the cached AttributeDefinition can be returned. Any other id, or no cache, yields
        /// null.
        /// </summary>
        private ConfiguratorItem GetAttributeDefinition(Guid attributeDefinitionID)
        {
            if (AttributeDefinition != null && attributeDefinitionID == AttributeDefinition.ConfiguratorID)
            {
                return AttributeDefinition;
            }

            return null;
        }

        /// <summary>
        /// For the loaded configurator's id, this returns that item with startVersion set to the
        /// active version, if any. For any other id it returns a new empty item with empty
        /// attribute and group collections and a null startVersion.
        /// </summary>
        private ConfiguratorItem GetConfiguratorItem(Guid configuratorID, out string startVersion)
        {
            startVersion = null;
            if (ConfiguratorItem != null && configuratorID == ConfiguratorItem.ConfiguratorID)
            {
                if (ActiveConfiguratorVersionItem != null)
                {
                    startVersion = ActiveConfiguratorVersionItem.Version;
                }
                return ConfiguratorItem;
            }

            return new ConfiguratorItem() { ConfiguratorID = configuratorID, ConfiguratorAttributes = new ConfiguratorAttributes(), ConfiguratorAttributeGroups = new ConfiguratorAttributeGroups() };

        }

        /// <summary>
        /// Notify configurators for update of configurator logic,
        /// </summary>
        public void NotifyConfiguratorLogicUpdated()
        {
            PublishConfiguratorLogicUpdatedEvent();
        }

        private void SetAttributesAndLogicChanged()
        {
            // The RefreshConfiguratorLogicAndGui check makes this idempotent. The language check
            // and the BaseDataUpdated event happen only the first time, and nothing happens while
            // the mode list is null.
            if (ClientConfiguratorLogicRefreshModes != null && !ClientConfiguratorLogicRefreshModes.Contains(ClientConfiguratorLogicRefreshMode.RefreshConfiguratorLogicAndGui))
            {
                ClientConfiguratorLogicRefreshModes.Add(ClientConfiguratorLogicRefreshMode.RefreshConfiguratorLogicAndGui);

                // When the basic language differs from the login language, clients are also asked
                // to log out.
                if (BasicLanguage != IdentityService.LoginLanguage)
                {
                    if (!ClientConfiguratorLogicRefreshModes.Contains(ClientConfiguratorLogicRefreshMode.LogoutOnLanguageChange))
                    {
                        ClientConfiguratorLogicRefreshModes.Add(ClientConfiguratorLogicRefreshMode.LogoutOnLanguageChange);
                    }
                }
                Client.PublishServerEvent("BaseDataUpdated", BaseDataUpdate.ConfiguratorAttributesUpdated);
            }
        }

        private void SetGUIChanged()
        {
            // Only records the GUI refresh mode; unlike the other helpers it publishes no event.
            if (ClientConfiguratorLogicRefreshModes != null && !ClientConfiguratorLogicRefreshModes.Contains(ClientConfiguratorLogicRefreshMode.RefreshGui))
            {
                ClientConfiguratorLogicRefreshModes.Add(ClientConfiguratorLogicRefreshMode.RefreshGui);
            }
        }


        /// <summary>
        /// Clears configurator cache.
        /// </summary>
        public void ClearConfiguratorCache()
        {
            // The logic updated event is published only when the cache refresh mode is newly
            // added, so repeated calls notify once.
            if (ClientConfiguratorLogicRefreshModes != null && !ClientConfiguratorLogicRefreshModes.Contains(ClientConfiguratorLogicRefreshMode.RefreshConfiguratorCaches))
            {
                ClientConfiguratorLogicRefreshModes.Add(ClientConfiguratorLogicRefreshMode.RefreshConfiguratorCaches);
                PublishConfiguratorLogicUpdatedEvent();
            }
        }

        /// <summary>
        /// Gibt den Baum mit den ConstructionKitItemInfos zurück
        /// </summary>
        /// <returns></returns>
        public TreeStructure<ConstructionKitItemInfo> GetConstructionKitTreeInfo()
        {
            // Maps each MasterStructureItemID to the first structure item rule valid for the
            // active version. Later rules for the same id are ignored, so the table only marks
            // which items carry a restriction.
            System.Collections.Hashtable masterStructureItemIDWithRestrictionDummyValueHashTable = new System.Collections.Hashtable();
            foreach (RuleHeader ruleHeader in ConfiguratorItem.RuleHeaders.Where(item => ConfiguratorHelper.MatchToLimits(item.ValidFrom, item.ValidTo, ActiveConfiguratorVersionItem.Version) && item.RuleHeaderLogicType == RuleHeaderLogicType.StructureItemRule && item.MasterStructureItemID.HasValue).ToList())
            {
                if (!masterStructureItemIDWithRestrictionDummyValueHashTable.ContainsKey(ruleHeader.MasterStructureItemID))
                {
                    masterStructureItemIDWithRestrictionDummyValueHashTable.Add(ruleHeader.MasterStructureItemID.Value, ruleHeader);
                }
            }

            TreeStructure<ConstructionKitItemInfo> treeInfo = new();
            // The tree is built from the first child of the construction kit root, so the root
            // must have at least one child.
            AddConstructionKitItemInfo(ConfiguratorItem.ConstructionKitHeader.ConstructionKit.Root.RootTreeItem.Children[0], null, treeInfo, masterStructureItemIDWithRestrictionDummyValueHashTable);

            // Element id values are filled in only for configurators with a master structure.
            // Items without a TOPID or SUBID entry keep their dummy values unchanged.
            if (ConfiguratorItem.MasterStructureID.HasValue)
            {
                Dictionary<Guid, string> topElementIdValueDictionary = IdentityService.Repository<IConfiguratorMaintenanceRepository>().LoadElementCustomDefinitionValuesForConstructionKit(ConfiguratorItem.MasterStructureID.Value, "TOPID");
                Dictionary<Guid, string> subElementIdValueDictionary = IdentityService.Repository<IConfiguratorMaintenanceRepository>().LoadElementCustomDefinitionValuesForConstructionKit(ConfiguratorItem.MasterStructureID.Value, "SUBID");

                // Both lookups are keyed by the item's internal element id. For example, an item
                // with entries in both tables gets the TOPID value in DummyValue1 and the SUBID
                // value in DummyValue2.
                foreach (ConstructionKitItemInfo item in treeInfo.InDepth)
                {
                    if (topElementIdValueDictionary.ContainsKey(item.InternalElementId))
                    {
                        item.DummyValue1 = topElementIdValueDictionary[item.InternalElementId];
                    }
                    if (subElementIdValueDictionary.ContainsKey(item.InternalElementId))
                    {
                        item.DummyValue2 = subElementIdValueDictionary[item.InternalElementId];
                    }
                }
            }

            return treeInfo;
        }
    }
}
