/*
 * Reads and writes per-component local attribute values of a proposal's configuration. The read
 * paths fetch base attribute infos from the elements service, either for one element, a set of
 * elements, a whole proposal or chosen configuration items, and wrap each in a LocalAttributeInfo.
 * For proposal-based reads, BuildAttributeDictionary fills the dynamic value of requested
 * attribute names from the matching configuration item's LocalAttributes, loading them lazily when
 * the item has none yet. The write paths find the component in the proposal service's current
 * proposal and let InternalSetLocalAttribute create, update or remove the item's LocalAttribute
 * entry and decide its value source.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfigurationEditor
{
    [IsScriptRelevant]
    public class LocalAttributesService : ServiceBase, ILocalAttributesService
    {
        /// <summary>
        /// Supplies the user-attributes system setting passed to the proposal-based reads.
        /// </summary>
        private readonly ISysSettingsService _sysSettingsService;
        /// <summary>
        /// Source of every BaseLocalAttributeInfo this service wraps.
        /// </summary>
        private readonly IElementsService _elementsService;
        private readonly ICachingService _cachingService;

        public LocalAttributesService (ISysSettingsService sysSettingsService, IElementsService elementsService, IIdentityService identityService, ICachingService cachingService) : base(identityService)
        {
            _sysSettingsService = sysSettingsService;
            _elementsService = elementsService;
            _cachingService = cachingService;
        }
        
        /// <summary>
        /// Falls back to the login language when none is given, then wraps the single element's
        /// base infos. The componentId argument plays no part in the lookup.
        /// </summary>
        public List<LocalAttributeInfo> GetLocalAttributes(Guid componentId, Guid internalElementId, string language = null)
        {
            if (language == null)
                language = IdentityService.LoginLanguage;

            BaseLocalAttributeInfos baseLocalAttributeInfos = _elementsService.GetElementBaseLocalAttributeInfos( internalElementId, language);

            return BuildLocalAttributeInfos(baseLocalAttributeInfos);
        }

        [Obsolete("No longer supported. Use the overload without the localAttributeNames parameter.")]
        public List<LocalAttributeInfo> GetLocalAttributes(Guid componentId, Guid internalElementId, string language, IList<string> localAttributeNames)
        {
            // Always returns null, so callers of this overload never get a list.
            return null;
        }

        /// <summary>
        /// Unlike the single-element overload, the language is passed on as given, with no fallback
        /// to the login language.
        /// </summary>
        public List<LocalAttributeInfo> GetLocalAttributes(IEnumerable<Guid> elementIDs, string language)
        {
            BaseLocalAttributeInfos baseLocalAttributeInfos = _elementsService.GetElementBaseLocalAttributeInfosForElements(elementIDs, language);

            return BuildLocalAttributeInfos(baseLocalAttributeInfos);
        }

        /// <summary>
        /// Wraps each base info one to one, keeping their order and leaving the dynamic value and
        /// value source unset; an empty input gives an empty list.
        /// </summary>
        private List<LocalAttributeInfo> BuildLocalAttributeInfos (BaseLocalAttributeInfos baseLocalAttributeInfos)
        {
            List<LocalAttributeInfo> result = new List<LocalAttributeInfo>();
            foreach ( BaseLocalAttributeInfo baseLocalAttributeInfo in baseLocalAttributeInfos )
            {
                LocalAttributeInfo localAttributeInfo = new LocalAttributeInfo
                                                        {
                                                            BaseLocalAttributeInfo = baseLocalAttributeInfo
                                                        };
                result.Add(localAttributeInfo);
            }
            return result;
        }
        
        public Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributeForAllConfigurationItems(IProposalService proposalService, Guid internalProposalId, List<string> localAttributeNames, string language)
        {
            // The setting value is passed on as the raw string read here; its interpretation is
            // left to the elements service.
            string includeUserAttributes = _sysSettingsService.GetParameterValue(SysSettingsParameter.ATTRIBUTE_USER_ATTRIBUTES);
            
            // The language fallback must happen before the fetch, because the base infos are read
            // in that language.
            if(language == null)
                language = IdentityService.LoginLanguage;

            IDictionary<Guid, BaseLocalAttributeInfos> baseLocalAttributeInfos = _elementsService.GetElementBaseLocalAttributeInfosByProposal(internalProposalId, language, includeUserAttributes);
            return BuildAttributeDictionary(proposalService, internalProposalId, localAttributeNames, baseLocalAttributeInfos);
        }

        public Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributesForConfigurationItemBranch(IProposalService proposalService, ConfigurationItem configurationItem, List<string> localAttributeNames)
        {
            // Returns null without any lookup when the item is missing or has no proposal ID,
            // since the proposal ID is needed for the fetch.
            if ( configurationItem == null || !configurationItem.InternalProposalID.HasValue)
                return null;
            
            // Collects the item's branch; if TreeItem or Branch() yields null, the ID map below
            // stays null and is passed on as such.
            IList<ConfigurationItem> configurationItems = configurationItem.TreeItem?.Branch()?.ToList();
            // Items without an element ID are dropped. ToDictionary throws an ArgumentException if
            // two branch items share a ComponentID.
            Dictionary<Guid, Guid> componentAndElementIDs = configurationItems?
                                                            .Where(item => item.InternalElementID.HasValue)
                                                            .ToDictionary(item => item.ComponentID, item => item.InternalElementID!.Value);
            return GetLocalAttributesForConfigurationItems(proposalService, configurationItem.InternalProposalID.Value, localAttributeNames, componentAndElementIDs);
        }

        public Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributesForConfigurationItems(IProposalService proposalService, Guid internalProposalId, List<string> localAttributeNames, IDictionary<Guid, Guid> componentAndElementIDs)
        {
            // This path always reads in the login language; there is no language parameter.
            string loginLanguage = IdentityService.LoginLanguage;
            string includeUserAttributes = _sysSettingsService.GetParameterValue(SysSettingsParameter.ATTRIBUTE_USER_ATTRIBUTES);
            IDictionary<Guid, BaseLocalAttributeInfos> baseLocalAttributeInfos = _elementsService.GetElementBaseLocalAttributeInfosByConfigurationItems(internalProposalId, loginLanguage, includeUserAttributes, componentAndElementIDs);
            return BuildAttributeDictionary(proposalService, internalProposalId, localAttributeNames, baseLocalAttributeInfos);
        }

        /// <summary>
        /// Returns one list per component key of baseLocalAttributeInfos. Every base info is
        /// wrapped, but only those whose name is in localAttributeNames get a dynamic value and
        /// value source; localAttributeNames must not be null, because Contains is called on it.
        /// </summary>
        private Dictionary<Guid, IList<LocalAttributeInfo>> BuildAttributeDictionary(IProposalService proposalService, Guid internalProposalId, List<string> localAttributeNames, IDictionary<Guid, BaseLocalAttributeInfos> baseLocalAttributeInfos)
        {
            // The check is on the current proposal only, so null is returned whenever no proposal
            // with a configuration is loaded, even if internalProposalId names another proposal.
            if(proposalService.CurrentProposal?.Configuration == null)
                return null;
            
            Dictionary<Guid, IList<LocalAttributeInfo>> result = new Dictionary<Guid, IList<LocalAttributeInfo>>();
            LocalAttributesDictionary localAttributesDictionary = proposalService.LoadAllLocalAttributes(internalProposalId);
            // Reuses the loaded proposal when its ID matches, which avoids a second load and makes
            // lazily filled LocalAttributes land on the live items; otherwise the proposal is
            // fetched by ID.
            Proposal proposal = proposalService.CurrentProposal?.InternalProposalID == internalProposalId ? proposalService.CurrentProposal : proposalService.GetProposal(internalProposalId, false);
            // Maps every item of the configuration by ComponentID. ToDictionary throws on a
            // duplicate ComponentID, and a proposal without a configuration leaves the map null.
            Dictionary<Guid, ConfigurationItem> itemsByComponentId = proposal?.Configuration?.InDepth?.ToDictionary(x => x.ComponentID, x => x);
            
            foreach (KeyValuePair<Guid, BaseLocalAttributeInfos> item in baseLocalAttributeInfos)
            {
                // A component key with no matching item, or no map at all, leaves configItem null,
                // which matters only for requested attribute names.
                if (itemsByComponentId == null || !itemsByComponentId.TryGetValue(item.Key, out ConfigurationItem configItem))
                {
                    configItem = null;
                }

                List<LocalAttributeInfo> localAttributeInfos = new();
                foreach ( BaseLocalAttributeInfo baseLocalAttributeInfo in item.Value )
                {
                    LocalAttributeInfo localAttributeInfo = new LocalAttributeInfo
                    {
                        BaseLocalAttributeInfo = baseLocalAttributeInfo
                    };

                    // Example: with names ["Color"], an info named "Color" gets its stored or base
                    // value, while an info named "Weight" is added with only its base info.
                    if ( localAttributeNames.Contains(baseLocalAttributeInfo.AttributeName) )
                    {
                        // The continue skips the Add below, so requested attributes of unmatched
                        // components are left out of the list entirely, while unrequested ones are
                        // still kept.
                        if ( configItem == null )
                        {
                            // attribute not found => skip
                            continue;
                        }
                        // Items whose LocalAttributes are not loaded get them from the bulk-loaded
                        // dictionary, or an empty collection when none are stored, so later
                        // lookups on the same item reuse them.
                        if ( configItem.LocalAttributes == null )
                        {
                            configItem.BeginUpdate();
                            if ( localAttributesDictionary.TryGetValue( configItem.ComponentID, out LocalAttributes localAttributes ) )
                                configItem.LocalAttributes = localAttributes;
                            else
                                configItem.LocalAttributes = new LocalAttributes();
                            configItem.EndUpdate();
                        }
                        try
                        {
                            // Matches on LocalAttributeId; with duplicates, the first entry wins.
                            LocalAttribute localAttribute = configItem.LocalAttributes?.Where(x => x.LocalAttributeID == baseLocalAttributeInfo.LocalAttributeId).FirstOrDefault();
                            if ( localAttribute == null )
                            {
                                // No stored entry means the base value applies;
                                // PropertyValueSource is left unset in this case.
                                localAttributeInfo.DynamicDataValue = baseLocalAttributeInfo.BaseDataValue;
                            }
                            else
                            {
                                localAttributeInfo.DynamicDataValue = localAttribute.AttributeValue;
                                localAttributeInfo.PropertyValueSource = localAttribute.PropertyValueSource;
                            }
                        }
                        catch ( Exception ex )
                        {
                            Console.WriteLine( ex );
                            // Rethrows with the attribute name and the component's position and
                            // text, keeping the original exception as inner exception.
                            throw new BusinessLayerException( $"Error reading local attribute '{baseLocalAttributeInfo.AttributeName}'{Environment.NewLine}for Component {configItem.Position} {configItem}{Environment.NewLine}{Environment.NewLine}{ex.Message}", ex );
                        }
                    }
                    localAttributeInfos.Add(localAttributeInfo);
                }
                // Keys come from an IDictionary, so each component is added once and Add cannot
                // hit a duplicate.
                result.Add(item.Key, localAttributeInfos);
            }
            return result;
        }

        public CoreErrorInfo SetLocalAttribute(IProposalService proposalService, Guid internalProposalId, Guid componentId, LocalAttributeInfo localAttributeInfo)
        {
            // Passes no overwrite source, so the source is taken from the info or derived from the
            // value.
            return SetLocalAttribute(proposalService, internalProposalId, componentId, localAttributeInfo, null);
        }
        
        public CoreErrorInfo SetLocalAttribute(IProposalService proposalService, Guid internalProposalId, Guid componentId, LocalAttributeInfo localAttributeInfo, PropertyValueSource? overwriteValueSource)
        {
            // The component is searched only in the current proposal's configuration; a missing
            // proposal, configuration or component gives the ComponentNotFound error instead of an
            // exception.
            ConfigurationItem configurationItem = proposalService.CurrentProposal?.Configuration?.FindInDepth(i => i.ComponentID == componentId);
            if (configurationItem == null)
                return new CoreErrorInfo(new BusinessLayerException("ComponentNotFound"));
            // Passing null for the script flag makes the callee detect the script engine itself,
            // and a null ID makes it ask the repository for a fresh Guid if an entry must be
            // created.
            InternalSetLocalAttribute( configurationItem, localAttributeInfo, null, null, overwriteValueSource );
            return null;
        }

        private void InternalSetLocalAttribute( ConfigurationItem configurationItem, LocalAttributeInfo localAttributeInfo, bool? isSetByScript, Guid? newLocalConfigurationAttributeID, PropertyValueSource? overwriteValueSource = null )
        {
            // An item without a LocalAttributes collection yields null here, which counts as no
            // stored entry.
            LocalAttribute localAttribute = configurationItem.LocalAttributes?.FirstOrDefault(x => x.LocalAttributeID == localAttributeInfo.LocalAttributeId);

            // A specialized value is written, creating the entry when needed; a non-specialized
            // one removes any stored entry so the base value applies again.
            if ( localAttributeInfo.IsValueSpecialized )
            {
                if ( localAttribute == null )
                {
                    localAttribute = new LocalAttribute
                    {
                        LocalConfigurationAttributeID = newLocalConfigurationAttributeID ?? DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                        LocalAttributeID              = localAttributeInfo.LocalAttributeId,
                        ComponentID                   = configurationItem.ComponentID,
                        InternalProposalID            = configurationItem.InternalProposalID,
                        // set the PropertyValueSource unconditionally, because of proposal data import / convertion
                        PropertyValueSource = PropertyValueSource.None
                    };

                    // If the item has no LocalAttributes collection yet, one is created so the new
                    // entry is kept on the item.
                    if ( configurationItem.LocalAttributes == null )
                        configurationItem.LocalAttributes = new LocalAttributes();
                    configurationItem.LocalAttributes.Add( localAttribute );
                }

                // SetLocalAttributes decides the flag once for the whole batch; single calls
                // detect it here.
                if ( isSetByScript == null )
                    isSetByScript = CommonUtils.IsCalledByScriptEngine();

                // Script writes never replace a manually set value with a different one. Example:
                // stored "5" set manually, script sends 7: nothing changes; script sends 5: the
                // write goes ahead and the source becomes Script unless an override applies. A
                // freshly created entry has source None, so it is never blocked.
                if ( isSetByScript.GetValueOrDefault()  && localAttribute.PropertyValueSource == PropertyValueSource.Manually && localAttribute.AttributeValue != localAttributeInfo.DataValue?.ToString() )
                {
                    return;
                }

                if ( localAttributeInfo.AttributeType == "R" && localAttributeInfo.DataValue != null )
                {
                    // For type "R" the invariant culture keeps the stored text independent of the
                    // user's culture, so 1.5 is stored as "1.5" and not as "1,5".
                    localAttribute.AttributeValue = Convert.ToString(localAttributeInfo.DataValue, CultureInfo.InvariantCulture);
                }
                else
                {
                    // Other types use the default ToString, and a null DataValue stores a null
                    // value.
                    localAttribute.AttributeValue = localAttributeInfo.DataValue?.ToString();
                }

                // Precedence for the source: the explicit overwrite, then the source requested by
                // the info, then one derived from the value. In the first two cases None is stored
                // as null.
                if ( overwriteValueSource != null )
                {
                    localAttribute.PropertyValueSource = overwriteValueSource == PropertyValueSource.None ? null : overwriteValueSource;
                }
                else if ( localAttributeInfo.PropertyValueSourceRequested != null )
                {
                    localAttribute.PropertyValueSource = localAttributeInfo.PropertyValueSourceRequested == PropertyValueSource.None ? null : localAttributeInfo.PropertyValueSourceRequested;
                }
                else
                {
                    // An empty or null value clears the source; any other value is marked as set
                    // by script or by hand, depending on the script flag.
                    localAttribute.PropertyValueSource = string.IsNullOrEmpty(localAttribute.AttributeValue)
                                 ? null
                                 : isSetByScript.GetValueOrDefault() ? PropertyValueSource.Script : PropertyValueSource.Manually;
                }
            }
            else if (localAttribute != null)
            {
                // Reached only for a non-specialized info with a stored entry; with no stored
                // entry nothing is changed. The removal is bracketed by the deleted-item tracking
                // calls.
                configurationItem.LocalAttributes?.BeginTrackingDeletedItem();
                configurationItem.LocalAttributes?.Remove( localAttribute );
                configurationItem.LocalAttributes?.EndTrackingDeletedItem();
            }
        }
        
        public void SetLocalAttributes (IProposalService proposalService, Dictionary<Guid, IList<LocalAttributeInfo>> localAttributeInfos)
        {
            // Detected once and passed to every write, so all entries of the batch share the same
            // script flag.
            bool isCalledByScriptEngine = CommonUtils.IsCalledByScriptEngine();
            // One Guid per info is fetched in one repository call, whether or not a new entry will
            // be created. Example: two components with 3 and 2 infos request 5 Guids.
            int requiredNewGuids = localAttributeInfos.Values.Sum(item => item.Count);
            IList<Guid> newGuids = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(requiredNewGuids);
            foreach ( KeyValuePair<Guid, IList<LocalAttributeInfo>> localAttributeInfo in localAttributeInfos )
            {
                Guid componentID = localAttributeInfo.Key;
                // CurrentProposal and its Configuration are dereferenced directly here, so a
                // missing proposal throws rather than returning an error.
                ConfigurationItem configurationItem = proposalService.CurrentProposal.Configuration.FindInDepth(i => i.ComponentID == componentID);
                // Components missing from the configuration are skipped, and their share of the
                // Guids is never taken from the list.
                if (configurationItem != null)
                {
                    foreach (LocalAttributeInfo item in localAttributeInfo.Value)
                    {
                        // Each info is handed the first remaining Guid, which is used only if a
                        // new entry has to be created.
                        InternalSetLocalAttribute(configurationItem, item, isCalledByScriptEngine, newGuids[0]);
                        // Removing the used Guid keeps the list aligned, so the next info always
                        // takes a Guid that no earlier info was given.
                        newGuids.RemoveAt(0);
                    }
                }
            }
        }
    }
}
