/*
 * Looks up global and local attributes of configuration items and reads or writes local attributes
 * through the injected services. Global and local attribute collections are loaded into the item
 * lazily from repositories the first time they are needed. Local lookups get their definitions
 * from the local attributes service in the login language, then overlay the value stored on the
 * item itself. Proposal-wide queries pass the proposal service along so that the service can
 * resolve the proposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public class ConfigurationNavigator
    {
        private Configuration _configuration;
        private readonly ILocalAttributesService _localAttributesService;
        private readonly IElementsService _elementsService;
        private readonly IProposalService _proposalService;

        /// <summary>
        /// Read from the startup info on every access, so lookups always use the current login
        /// language.
        /// </summary>
        public string LoginLanguage
        {
            get { return DataRepository.Repository<ICoreStartupInfo>().LoginLanguage; }
        }

        public ConfigurationNavigator(ILocalAttributesService localAttributesService, Configuration configuration, IElementsService elementsService, IProposalService proposalService)
        {
            _configuration = configuration;
            _elementsService = elementsService;
            _proposalService = proposalService;
            _localAttributesService = localAttributesService;
        }

        /// <summary>
        /// Returns null for a null item, for an item whose global attributes are still null after
        /// loading, or when no attribute has the given name.
        /// </summary>
        public ConfigurationAttribute FindGlobalAttributeByName(ConfigurationItem configurationItem, string attributeName)
        {
            if (configurationItem == null)
            {
                return null;
            }

            // Lazy load: the repository fills the item's GlobalAttributes, so later lookups on the
            // same item skip the load.
            if (configurationItem.GlobalAttributes == null)
            {
                DataRepository.Repository<IGlobalAttributesRepository>().LoadGlobalAttributesToConfigurationitem(configurationItem);
            }

            // Checked again because loading can still leave the collection null.
            if (configurationItem.GlobalAttributes == null)
            {
                return null;
            }

            // Name comparison is exact and case-sensitive; several entries may share the name.
            var globalAttributes = new GlobalAttributes(configurationItem.GlobalAttributes.Where(attr => attr.AttributeName == attributeName));

            if (globalAttributes.Count > 0)
            {
                // Multiple matches are merged into one value joined by "|", e.g. values "A" and
                // "B" give "A|B"; the name is taken from the first match.
                return new ConfigurationAttribute
                       {
                           Name = globalAttributes[0].AttributeName,
                           Value = string.Join("|", globalAttributes.Select(item => item.AttributeValue))
                       };
            }
            return null;
        }

        /// <summary>
        /// Needs an element id because definitions are fetched per element; without one, or for a
        /// null item, the result is null.
        /// </summary>
        public LocalAttributeInfo FindLocalAttributeByName(ConfigurationItem configurationItem, string attributeName)
        {
            if (configurationItem == null || !configurationItem.InternalElementID.HasValue)
            {
                return null;
            }

            // Takes the first definition with an exactly matching name; a null result means the
            // element has no such attribute.
            var result = _localAttributesService.GetLocalAttributes(_elementsService, configurationItem.ComponentID, configurationItem.InternalElementID.Value, LoginLanguage).FirstOrDefault(attr => attr.AttributeName == attributeName);

            if (result != null)
            {
                AssignSpecializedAttributeValue(configurationItem, result);
            }

            return result;
        }

        /// <summary>
        /// Copies the value stored on the item into the definition's DynamicDataValue, matched by
        /// local attribute id; if the item holds no entry for that id, the definition keeps its
        /// previous value.
        /// </summary>
        private static void AssignSpecializedAttributeValue(ConfigurationItem configurationItem, LocalAttributeInfo localAttributeInfo)
        {
            if (configurationItem.LocalAttributes == null)
            {
                // Lazy load, as for global attributes; if loading leaves LocalAttributes null, the
                // null-conditional below turns the match into null and nothing is assigned.
                DataRepository.Repository<ILocalAttributesRepository>().LoadLocalAttributesToConfigurationitem(configurationItem);
            }

            var localAttribute = configurationItem.LocalAttributes?.FirstOrDefault(attr => attr.LocalAttributeID == localAttributeInfo.LocalAttributeId);

            if (localAttribute != null)
            {
                localAttributeInfo.DynamicDataValue = localAttribute.AttributeValue;
            }
        }

        /// <summary>
        /// Always writes against the proposal that the proposal service currently holds, not a
        /// proposal chosen by the caller.
        /// </summary>
        public CoreErrorInfo SetLocalAttribute(Guid componentID, LocalAttributeInfo localAttributeInfo)
        {
            var proposalId = _proposalService.CurrentProposal.InternalProposalID;

            return _localAttributesService.SetLocalAttribute(_proposalService, proposalId, componentID, localAttributeInfo);
        }

        public Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributesForAllConfigurationItems(Guid internalProposalId, params string[] localAttributeNames)
        {
            // The params array is converted with ToList, so passing an explicit null array throws
            // ArgumentNullException.
            return _localAttributesService.GetLocalAttributeForAllConfigurationItems(_proposalService, internalProposalId, localAttributeNames.ToList(), LoginLanguage);
        }

        /// <summary>
        /// Returns null for a null item or one without an element id; otherwise returns every local
        /// attribute of the element, each overlaid with the item's stored value.
        /// </summary>
        public IEnumerable<LocalAttributeInfo> GetLocalAttributesForConfigurationItem(ConfigurationItem configurationItem, params string[] localAttributeNames)
        {
            if (configurationItem == null || !configurationItem.InternalElementID.HasValue)
            {
                return null;
            }

            var result = _localAttributesService.GetLocalAttributes(_elementsService, configurationItem.ComponentID, configurationItem.InternalElementID.Value, LoginLanguage);

            // Each item may trigger the lazy load on its first pass; after that the loaded
            // collection is reused.
            foreach (var item in result)
            {
                AssignSpecializedAttributeValue(configurationItem, item);
            }

            return result;
        }

        /// <summary>
        /// Requires a proposal id rather than an element id, because the query is made per proposal
        /// over the whole branch.
        /// </summary>
        public Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributesForConfigurationItemBranch(ConfigurationItem configurationItem, params string[] localAttributeNames)
        {
            if (configurationItem == null || !configurationItem.InternalProposalID.HasValue)
            {
                return null;
            }

            // Materialized once so that both id lists below come from the same snapshot of the
            // branch.
            IList<ConfigurationItem> treeItems = configurationItem.TreeItem.Branch().ToList();

            // Items without an element id are skipped and repeated element ids are removed, e.g.
            // three items sharing one element give one id.
            var internalElementIds = treeItems.Where(item => item.InternalElementID.HasValue).Select(item => item.InternalElementID.Value).Distinct().ToList();
            // Component ids are neither filtered nor deduplicated, so there is one per branch
            // item.
            var componentIds = treeItems.Select(item => item.ComponentID).ToList();

            return _localAttributesService.GetLocalAttributesForConfigurationItems(_proposalService, configurationItem.InternalProposalID.Value, localAttributeNames.ToList(), componentIds, internalElementIds);
        }
    }
}
