/*
 * Answers attribute queries about configuration items within the current proposal. Global
 * attributes are read from the item itself, and the repository loads them on first use. Local
 * attribute definitions come from the local attributes service. Each definition is then overlaid
 * with the value and value source stored on the item, which is also loaded lazily. Writes and
 * proposal-wide or branch-wide queries are passed to the local attributes service together with
 * the proposal service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public class ConfigurationNavigatorService : ServiceBase, IConfigurationNavigatorService
    {
        private ILocalAttributesService _localAttributesService;
        private IElementsService _elementsService;
        private IProposalService _proposalService;
        private IIdentityService _identityService;

        /// <summary>
        /// Clears every service reference, so this instance cannot serve further queries after
        /// disposal.
        /// </summary>
        public void Dispose()
        {
            _elementsService = null;
            _proposalService = null;
            _localAttributesService = null;
            _identityService = null;
        }

        /// <summary>
        /// Returns null if the item is null, if loading still leaves no global attributes, or if no
        /// attribute has the requested name. Several entries with the same name are combined into a
        /// single result.
        /// </summary>
        public IConfigurationAttribute FindGlobalAttributeByName(ConfigurationItem configurationItem, string attributeName)
        {
            if (configurationItem == null)
            {
                return null;
            }

            if (configurationItem.GlobalAttributes == null)
            {
                _identityService.Repository<IGlobalAttributesRepository>().LoadGlobalAttributesToConfigurationitem(configurationItem);
            }

            if (configurationItem.GlobalAttributes == null)
            {
                return null;
            }

            // Filters by exact name. For entries "Color"="Red" and "Color"="Blue", the result has
            // Value "Red|Blue", and Name, IsValueManually and DataType taken from the first match.
            GlobalAttributes attributes = new(configurationItem.GlobalAttributes.Where(attr => attr.AttributeName == attributeName));

            if (attributes.Count > 0)
            {
                return new ConfigurationAttribute()
                {
                    Name = attributes[0].AttributeName, Value = string.Join("|", attributes.Select(item => item.AttributeValue)), IsValueManually = attributes[0].IsValueManually, DataType = attributes[0].VariableDataType
                };
            }

            return null;
        }

        /// <summary>
        /// Needs an InternalElementID, because the definitions are looked up by ComponentID plus
        /// that element id. Only the first definition whose name matches is returned, after the
        /// item's own value has been applied to it.
        /// </summary>
        public LocalAttributeInfo FindLocalAttributeByName(ConfigurationItem configurationItem, string attributeName)
        {
            if (configurationItem == null || !configurationItem.InternalElementID.HasValue)
            {
                return null;
            }

            LocalAttributeInfo localAttributeInfo = _localAttributesService.GetLocalAttributes(configurationItem.ComponentID, configurationItem.InternalElementID.Value).FirstOrDefault(attr => attr.AttributeName == attributeName);

            if (localAttributeInfo != null)
            {
                AssignSpecializedAttributeValue(configurationItem, localAttributeInfo);
            }
            return localAttributeInfo;
        }

        /// <summary>
        /// Changes localAttributeInfo in place by matching on LocalAttributeID. If the item holds
        /// no matching attribute, the info keeps whatever the service returned.
        /// </summary>
        private void AssignSpecializedAttributeValue(ConfigurationItem configurationItem, LocalAttributeInfo localAttributeInfo)
        {
            if (configurationItem.LocalAttributes == null)
            {
                _identityService.Repository<ILocalAttributesRepository>().LoadLocalAttributesToConfigurationitem(configurationItem);
            }

            LocalAttribute attr = configurationItem.LocalAttributes?.FirstOrDefault(attr => attr.LocalAttributeID == localAttributeInfo.LocalAttributeId);
            if (attr != null)
            {
                localAttributeInfo.DynamicDataValue = attr.AttributeValue;
                localAttributeInfo.PropertyValueSource = attr.PropertyValueSource;
            }
        }

        public CoreErrorInfo SetLocalAttribute(Guid componentID, LocalAttributeInfo localAttributeInfo)
        {
            // Writes always go to the proposal that is current at call time, so CurrentProposal
            // must be set.
            Guid internalProposalId = _proposalService.CurrentProposal.InternalProposalID;
            return _localAttributesService.SetLocalAttribute(_proposalService, internalProposalId, componentID, localAttributeInfo);
        }

        public Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributesForAllConfigurationItems(Guid internalProposalId, params string[] localAttributeNames)
        {
            // An explicitly null names array fails in ToList with ArgumentNullException, while an
            // empty array is passed on as an empty list.
            return _localAttributesService.GetLocalAttributeForAllConfigurationItems(_proposalService, internalProposalId, localAttributeNames.ToList());
        }

        public IEnumerable<LocalAttributeInfo> GetLocalAttributesForConfigurationItem(ConfigurationItem configurationItem, params string[] localAttributeNames)
        {
            if (configurationItem == null || !configurationItem.InternalElementID.HasValue)
            {
                return null;
            }

            List<LocalAttributeInfo> localAttributeInfos = _localAttributesService.GetLocalAttributes(configurationItem.ComponentID, configurationItem.InternalElementID.Value);

            // A null or empty names array skips the filter, so every local attribute of the item
            // is returned.
            if (localAttributeNames is { Length: > 0 })
            {
                localAttributeInfos = localAttributeInfos.Where(attr => localAttributeNames.Contains(attr.AttributeName)).ToList();
            }

            // Each remaining definition receives the item-specific value. The first pass loads the
            // item's local attributes if needed, and later passes reuse them.
            foreach (LocalAttributeInfo localAttributeInfo in localAttributeInfos)
            {
                AssignSpecializedAttributeValue(configurationItem, localAttributeInfo);
            }

            return localAttributeInfos;
        }

        public Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributesForConfigurationItemBranch(ConfigurationItem configurationItem, params string[] localAttributeNames)
        {
            // The whole branch under the item is resolved by the local attributes service, and the
            // result is keyed by Guid.
            return _localAttributesService.GetLocalAttributesForConfigurationItemBranch(_proposalService, configurationItem, localAttributeNames.ToList());
        }

        /// <summary>
        /// The identity service is passed to the base class and also kept here for repository
        /// access during lazy loading.
        /// </summary>
        public ConfigurationNavigatorService(ILocalAttributesService localAttributesService, IElementsService elementsService, IProposalService proposalService, IIdentityService identityService) : base(identityService) 
        {
            _elementsService = elementsService;
            _proposalService = proposalService;
            _localAttributesService = localAttributesService;
            _identityService = identityService;
        }
    }
}
