/*
 * Declares how local attributes are read and written, either for one component and element or for
 * the configuration items of a proposal. Readers return LocalAttributeInfo lists, often grouped in
 * dictionaries keyed by Guid. Methods that work on a proposal take an IProposalService from the
 * caller instead of holding one themselves.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Contains service methods for local attributes
    /// </summary>
    public interface ILocalAttributesService
    {

        /// <summary>
        /// language defaults to null, so callers may leave it out; the next overload also takes a
        /// list of attribute names.
        /// </summary>
        List<LocalAttributeInfo> GetLocalAttributes(Guid componentId, Guid internalElementId, string language = null);

        List<LocalAttributeInfo> GetLocalAttributes(Guid componentId, Guid internalElementId, string language, IList<string> localAttributeNames);
        /// <summary>
        /// Takes many element ids at once and returns a single flat list rather than a dictionary
        /// per element.
        /// </summary>
        List<LocalAttributeInfo> GetLocalAttributes(IEnumerable<Guid> elementIDs, string language);
      
        CoreErrorInfo SetLocalAttribute(IProposalService proposalService, Guid internalProposalId, Guid componentId,
                                LocalAttributeInfo localAttributeInfo);

        /// <summary>
        /// Same as the overload above, plus a nullable PropertyValueSource that may be left as
        /// null.
        /// </summary>
        CoreErrorInfo SetLocalAttribute(IProposalService proposalService, Guid internalProposalId, Guid componentId,
                                LocalAttributeInfo localAttributeInfo, PropertyValueSource? overwriteValueSource);

        Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributeForAllConfigurationItems(
            IProposalService proposalService,
            Guid internalProposalId, List<string> localAttributeNames,
            string language = null);

        Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributesForConfigurationItemBranch(
            IProposalService proposalService,
            ConfigurationItem configurationItem,
            List<string> localAttributeNames);
        
        /// <summary>
        /// componentAndElementIDs is a Guid-to-Guid map supplied by the caller, so ids that are
        /// already resolved can be passed in.
        /// </summary>
        Dictionary<Guid, IList<LocalAttributeInfo>> GetLocalAttributesForConfigurationItems(
            IProposalService proposalService, Guid internalProposalId, List<string> localAttributeNames, IDictionary<Guid, Guid> componentAndElementIDs);

        /// <summary>
        /// Takes the same dictionary shape that the readers above return, so their results can be
        /// changed and written back.
        /// </summary>
        void SetLocalAttributes(IProposalService proposalService, Dictionary<Guid, IList<LocalAttributeInfo>> localAttributeInfos);

       

    }
}
