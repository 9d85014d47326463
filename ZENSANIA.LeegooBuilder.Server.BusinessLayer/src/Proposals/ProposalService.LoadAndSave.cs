/*
 * Part of the proposal service that loads proposals, fills in their related data and their
 * configuration tree, applies change sets, and saves them. Filter and id based loads go through
 * repositories obtained from IdentityService and feed the service-wide LoadedProposals list, while
 * the customer and configuration loaders set CurrentProposal unless told not to. Several methods
 * look proposals up in LoadedProposals by InternalProposalID, so they only find proposals that an
 * earlier load placed there. Saving writes the proposal and its custom definition values, then
 * copies the saved state onto the cached copy so that later lookups see the new values.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Interfaces;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.EntityHelpers.Extensions;
using Domain = ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using LoadProposalUserRightEnums = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LoadProposalUserRightEnums;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
    public partial class ProposalService : ServiceBase, IProposalService
    {
        /// <summary>
        /// Runs the shared filter load without the skip-cache option and returns only the proposal
        /// list, so any error info in the response is dropped and callers that need it must use the
        /// settings-based overload.
        /// </summary>
        public DataAccess.Core.Proposals.Proposals GetProposalsByFilter(FilterQuery filterProposal, IEnumerable<ProjectInfo> loadedProjectInfos = null, bool mustAddFavorites = false)
        {
            var result = LoadProposalsByFilter(filterProposal, loadedProjectInfos, mustAddFavorites, false);
            return result.ObjectData;
        }

        /// <summary>
        /// Note that the FilterProposal inside the settings object is modified, so the caller's
        /// instance keeps the row limit or the no-limit flag after the call.
        /// </summary>
        public ProposalsResponse GetProposalsByFilter(ProposalFilterLoadSettings proposalFilterLoadSettings)
        {
            // Either caps the result at the system-wide maximum row count or explicitly marks the
            // filter as uncapped; exactly one of the two is set per call.
            if (proposalFilterLoadSettings.MustCheckMaxRowNumber)
            {
                proposalFilterLoadSettings.FilterProposal.MaxRowNumber = _sysSettingsService.GetProposalListMaxRowNumber();
            }
            else
            {
                proposalFilterLoadSettings.FilterProposal.NotCheckMaxRowNumber = true;
            }

            // Stored on the service rather than passed along, so the filter values stay available
            // as shared state to code that runs after this call.
            ProposalFilterValues = new FilterControlItemValues(proposalFilterLoadSettings.ProposalFilterValues);

            return LoadProposalsByFilter(proposalFilterLoadSettings.FilterProposal, proposalFilterLoadSettings.LoadedProjectInfos, proposalFilterLoadSettings.MustShowFavoritesAlways, proposalFilterLoadSettings.SkipFillingCache);
        }

        public Result<ProposalInfos> GetProposalInfosByFilter(ProposalGridPropertyAndValueListSettings proposalGridPropertyAndValueListSettings, ProposalFilterLoadSettings proposalFilterLoadSettings)
        {
            // On error, the failure is reported as an Error result whose Value still carries the
            // CoreErrorInfo, so callers can read the structured error as well as the message.
            var proposalResponse = GetProposalsByFilter(proposalFilterLoadSettings);
            if (proposalResponse.ErrorInfo != null)
                return new Error<ProposalInfos>(proposalResponse.ErrorInfo.Message) { Value = new ProposalInfos { CoreErrorInfo = proposalResponse.ErrorInfo } };

            var proposalInfos = new ProposalInfos();
            // Builds the grid rows from the proposals just loaded instead of from the cached list,
            // which keeps the rows consistent with this filter.
            var proposalInfoList = GetProposalsGridPropertyAndValueList(proposalGridPropertyAndValueListSettings, null, loadedProposals: proposalResponse.ObjectData);
            proposalInfos.AddRange(proposalInfoList);
            return new Ok<ProposalInfos>(proposalInfos);
        }

        public Result<ProposalComponentInfoList> GetProposalComponentInfosByFilter(ProposalGridPropertyAndValueListSettings proposalGridPropertyAndValueListSettings,
            ProposalFilterLoadSettings proposalFilterLoadSettings)
        {
            return new Ok<ProposalComponentInfoList>(new ProposalComponentInfoList());
        }

        public DataAccess.Core.Proposals.Proposals GetProposals(List<Guid> proposalIds, LBUser currentUser, List<LoadProposalUserRightEnums> listProposalUserRightEnums)
        {
            // Loads only the requested ids that the given user may access under the listed rights;
            // the load hook and the initialization run afterwards, in that order, on the same
            // list.
            var result = IdentityService.Repository<IProposalsRepository>().GetProposals(proposalIds, currentUser, listProposalUserRightEnums);
            ProcessOnLoadProposalsProgramEvent(ref result);

            InitializeLoadedProposals(result);

            return result;

        }

        private void ProcessOnLoadProposalsProgramEvent(ref DataAccess.Core.Proposals.Proposals proposalList, IEnumerable<ProjectInfo> loadedProjectInfos = null)
        {
        }

        /// <summary>
        /// A property cannot be passed by ref, so the list is copied to a local, handed to the ref
        /// overload and written back, so that any list the overload substitutes ends up in
        /// LoadedProposals.
        /// </summary>
        private void ProcessOnLoadProposalsProgramEvent(IEnumerable<ProjectInfo> loadedProjectInfos)
        {
            var internalList = LoadedProposals;
            ProcessOnLoadProposalsProgramEvent(ref internalList, loadedProjectInfos);
            LoadedProposals = internalList;
        }

        /// <summary>
        /// Makes the proposal current before loading, so even a failing repository call leaves
        /// CurrentProposal pointing at it; loads the company, person and custom definition data
        /// that the Guid overload then reports.
        /// </summary>
        public void InitializeCustomer(Proposal proposal)
        {
            CurrentProposal = proposal;

            IdentityService.Repository<IProposalsRepository>().LoadCompanies(proposal, LoadCompaniesSet.Company1AndCompany2 | LoadCompaniesSet.Company3ID | LoadCompaniesSet.Company4ID);
            IdentityService.Repository<IProposalsRepository>().LoadPersons(proposal, LoadPersonsSet.Person1 | LoadPersonsSet.Person2 | LoadPersonsSet.Person3 | LoadPersonsSet.Person4 | LoadPersonsSet.PersonSignature1 | LoadPersonsSet.PersonSignature2);
            IdentityService.Repository<IProposalsRepository>().LoadCustomDefinitionValues(proposal);
        }

        public ProposalReturns InitializeCustomer(Guid proposalID)
        {
            using (var watch = new DebugStopWatch("InitializeCustomer"))
            {
                // Only proposals already in LoadedProposals can be found; an unknown id sets
                // CurrentProposal to null and returns an empty ProposalReturns.
                CurrentProposal = LoadedProposals.Where(p => p.InternalProposalID == proposalID).FirstOrDefault();
                var returnValue = new ProposalReturns();

                if (CurrentProposal != null)
                {
                    InitializeCustomer(CurrentProposal);

                    // Keys are powers of two, one per slot: Person1 to Person4 map to 1, 2, 4 and
                    // 8, and the two signature persons map to 16 and 32. Empty slots are left out,
                    // so a proposal with only Person3 set yields a single entry under key 4.
                    if (CurrentProposal.Person1 != null)
                        returnValue.PersonsOfProposal.Add(1, CurrentProposal.Person1);
                    if (CurrentProposal.Person2 != null)
                        returnValue.PersonsOfProposal.Add(2, CurrentProposal.Person2);
                    if (CurrentProposal.Person3 != null)
                        returnValue.PersonsOfProposal.Add(4, CurrentProposal.Person3);
                    if (CurrentProposal.Person4 != null)
                        returnValue.PersonsOfProposal.Add(8, CurrentProposal.Person4);
                    if (CurrentProposal.PersonSignature1 != null)
                        returnValue.PersonsOfProposal.Add(16, CurrentProposal.PersonSignature1);
                    if (CurrentProposal.PersonSignature2 != null)
                        returnValue.PersonsOfProposal.Add(32, CurrentProposal.PersonSignature2);

                    // Companies use the same scheme, with Company3 under 4 and Company4 under 8;
                    // Company1 and Company2 are loaded but not reported.
                    if (CurrentProposal.Company3 != null)
                        returnValue.CompaniesOfProposal.Add(4, CurrentProposal.Company3);
                    if (CurrentProposal.Company4 != null)
                        returnValue.CompaniesOfProposal.Add(8, CurrentProposal.Company4);
                }

                return returnValue;
            }
        }

        public LocalAttributesDictionary LoadAllLocalAttributes(Guid internalProposalId)
        {
            return IdentityService.Repository<ILocalAttributesRepository>().LoadAllLocalAttributes(internalProposalId);
        }

        public void LoadAttributes(ConfigurationItem configurationItem)
        {
            // Unlike LoadGlobalAttributes below, this passes the system parameter value read
            // through the settings service into the global attribute load, and then loads local
            // attributes.
            IdentityService.Repository<IConfigurationRepository>().LoadGlobalAttributes(configurationItem, _sysSettingsService.GetParameterValue(SysSettingsParameter.PersonSignature2AttrGlobId));
            IdentityService.Repository<IConfigurationRepository>().LoadLocalAttributes(configurationItem);
        }

        public void LoadCompaniesPersonsAndOwners(Proposal proposal)
        {
            // The flag makes repeated calls cheap; it is set before the profile load, so a failing
            // profile load still leaves the proposal marked as loaded.
            if (proposal.CompaniesPersonsAndOwnersAlreadyLoaded)
                return;

            IdentityService.Repository<IProposalsRepository>().LoadCompanies(proposal, LoadCompaniesSet.Company1AndCompany2);
            IdentityService.Repository<IProposalsRepository>().LoadCompanies(proposal, LoadCompaniesSet.Company3ID | LoadCompaniesSet.Company4ID);
            IdentityService.Repository<IProposalsRepository>().LoadCompanies(proposal, LoadCompaniesSet.RepresentativeCompanyID);

            // The owner assignments are grouped between BeginUpdate and EndUpdate. An owner is
            // looked up in the full user list only when its id is set and no owner object is
            // present yet, so existing objects are kept.
            proposal.BeginUpdate();
            if (proposal.Owner1ID.HasValue && proposal.Owner1 == null)
                proposal.Owner1 = _lbUsersService.GetAllLBUsers().FirstOrDefault(x => x.UserID == proposal.Owner1ID.Value);
            if (proposal.Owner2ID.HasValue && proposal.Owner2 == null)
                proposal.Owner2 = _lbUsersService.GetAllLBUsers().FirstOrDefault(x => x.UserID == proposal.Owner2ID.Value);
            if (proposal.Owner3ID.HasValue && proposal.Owner3 == null)
                proposal.Owner3 = _lbUsersService.GetAllLBUsers().FirstOrDefault(x => x.UserID == proposal.Owner3ID.Value);
            proposal.EndUpdate();

            // Persons are loaded after owners so that the owner persons can be filled in next; an
            // owner whose PersonID is null keeps a null Person.
            IdentityService.Repository<IProposalsRepository>().LoadPersons(proposal, LoadPersonsSet.All);
            if (proposal.Owner1 != null && proposal.Owner1.Person == null)
            {
                if (proposal.Owner1.PersonID != null)
                    proposal.Owner1.Person = IdentityService.Repository<IPersonsRepository>().LoadByPrimaryKey(proposal.Owner1.PersonID.Value, true);
            }
            if (proposal.Owner2 != null && proposal.Owner2.Person == null)
            {
                if (proposal.Owner2.PersonID != null)
                    proposal.Owner2.Person = IdentityService.Repository<IPersonsRepository>().LoadByPrimaryKey(proposal.Owner2.PersonID.Value, true);
            }
            if (proposal.Owner3 != null && proposal.Owner3.Person == null)
            {
                if (proposal.Owner3.PersonID != null)
                    proposal.Owner3.Person = IdentityService.Repository<IPersonsRepository>().LoadByPrimaryKey(proposal.Owner3.PersonID.Value, true);
            }
            if (proposal?.RepresentativePersonID.HasValue == true)
            {
                if (proposal?.RepresentativePerson == null)
                    proposal.RepresentativePerson = IdentityService.Repository<IPersonsRepository>().LoadByPrimaryKey(proposal.RepresentativePersonID.Value, true);
            }

            proposal.CompaniesPersonsAndOwnersAlreadyLoaded = true;

            // The region profile is reloaded on every first-time call whenever ProfileID is set,
            // and it replaces any Profile already on the proposal.
            if (proposal.ProfileID != null)
                proposal.Profile = _sysProfileService.LoadRegionProfileByPrimaryKey(proposal.ProfileID.Value);
        }

        /// <summary>
        /// Convenience overload that wraps the flags in LoadConfigurationParameters.
        /// </summary>
        public CoreErrorInfo LoadConfiguration(Proposal proposal, bool dontSetProposalAsCurrentProposal = false, bool forceCompleteLoadForConcurrentEngineering = false)
        {
            return LoadConfiguration(new LoadConfigurationParameters()
            {
                Proposal = proposal,
                DontSetProposalAsCurrentProposal = dontSetProposalAsCurrentProposal,
                ForceCompleteLoadForConcurrentEngineering = forceCompleteLoadForConcurrentEngineering
            });
        }

        public CoreErrorInfo LoadConfiguration(LoadConfigurationParameters loadConfigurationParameters)
        {
            var proposal = loadConfigurationParameters.Proposal;

            if (!loadConfigurationParameters.DontSetProposalAsCurrentProposal)
            {
                CurrentProposal = proposal;
            }

            CoreErrorInfo errorInfo = null;
            // The restricted (concurrent engineering) configuration is used only when concurrent
            // engineering applies to the proposal, the proposal becomes the current proposal, and
            // a complete load is not forced; callers that pass DontSetProposalAsCurrentProposal
            // therefore always get the full configuration.
            var useResctrictedConfiguration = UseConcurrentEngineering(proposal) && !loadConfigurationParameters.DontSetProposalAsCurrentProposal && !loadConfigurationParameters.ForceCompleteLoadForConcurrentEngineering;

            var configuration = IdentityService.Repository<IConfigurationRepository>().LoadConfiguration(proposal.InternalProposalID, proposal);

            // A missing or empty configuration records an error but does not stop the method: the
            // remaining steps still run, proposal.Configuration is set to that null or empty
            // value, and the error is returned at the end.
            if (configuration == null || configuration.Count == 0)
                errorInfo = new CoreErrorInfo(new ConfigurationLoadException("ConfigurationCorruptOrNotExist"));

            // The restriction is applied before the post-processing steps, so headers,
            // descriptions, long-text flags and subconfiguration validity are computed on the
            // configuration that is actually stored on the proposal.
            if (useResctrictedConfiguration)
                configuration = BuildRestrictedConfiguration(proposal, configuration);

            if (configuration?.Count > 0)
                ConfigurationService.LoadConfiguratorHeaders(configuration);

            // The first child of the root tree item is passed as the starting item for the
            // description substitution, so this step needs a root with at least one child, which
            // the count check is taken to ensure.
            if (configuration?.Count > 0)
                ConfigurationService.SubstituteConfigurationItemDescription(configuration, configuration.Root.RootTreeItem.Children[0].Value, true, true);

            if (configuration?.Count > 0)
                SetHasAnySpecializedLongTextFlag(configuration);

            if (configuration?.Count > 0)
                ConfigurationService.SetSubconfigurationValidity(configuration);

            proposal.Configuration = configuration;

            IdentityService.Repository<IProposalsRepository>().LoadCustomDefinitionValues(proposal);

            // Requests local attributes once per distinct element id in the login language, so
            // elements used several times in the tree are fetched only once.
            if (configuration != null)
                LocalAttributesService.GetLocalAttributes(configuration.ToList().Select(item => item.InternalElementID.Value).Distinct(), IdentityService.LoginLanguage);

            // Skip(1) leaves out the first item of the flat list, the root tree item itself, and
            // fetches calculation data for every other item of the proposal.
            if (configuration != null)
                configuration.Root.RootTreeItem.GetFlatList()?.Skip(1).ForEach(item => CalculationDataService.Fetch(proposal, item.Value, false));

            return errorInfo;
        }

        /// <summary>
        /// Looks the proposal up with FindProposal and loads it without making it current, so
        /// CurrentProposal is unchanged and the restricted configuration never applies. Reports
        /// failure as the message key in errorMessage with a null result, and sets errorMessage to
        /// empty on success.
        /// </summary>
        public DataAccess.Core.Configuration.Configuration LoadConfiguration(Guid proposalID, out string errorMessage)
        {
            using (var watch = new DebugStopWatch("LoadConfiguration"))
            {
                Proposal proposal = FindProposal(proposalID);
                if (proposal != null)
                    LoadConfiguration(proposal, true);

                errorMessage = string.Empty;
                if (proposal?.Configuration == null || proposal.Configuration.Count == 0)
                {
                    errorMessage = "ConfigurationCorruptOrNotExist";
                    return null;
                }

                // Description substitution and custom definition loading run again here, even
                // though LoadConfiguration already performed them for this proposal.
                ConfigurationService.SubstituteConfigurationItemDescription(proposal.Configuration, proposal.Configuration?.Root?.RootTreeItem?.Children[0]?.Value, true, true);

                IdentityService.Repository<IProposalsRepository>().LoadCustomDefinitionValues(proposal);

                return proposal.Configuration;
            }
        }

        /// <summary>
        /// Passes null where LoadAttributes passes the system parameter, and does not load local
        /// attributes.
        /// </summary>
        public void LoadGlobalAttributes(ConfigurationItem configurationItem)
        {
            IdentityService.Repository<IConfigurationRepository>().LoadGlobalAttributes(configurationItem, null);
        }

        public void LoadLocalAttributes(ConfigurationItem configurationItem)
        {
            IdentityService.Repository<IConfigurationRepository>().LoadLocalAttributes(configurationItem);
        }

        public void ProcessProposalChangeSet(Proposal proposal, ProposalChangeSet proposalChangeSet)
        {
            // A null change set leaves the proposal untouched; otherwise a single processor
            // applies the alterations one after another in list order.
            if (proposalChangeSet != null)
            {
                var changeSetProcessor = new ProposalChangeSetProcessor();
                foreach (var alteration in proposalChangeSet.Alterations)
                {
                    changeSetProcessor.Process(proposal, alteration);
                }
            }
        }

        public CoreErrorInfo Save(Proposal proposal)
        {
            // Custom definition values are saved only when the proposal itself saved without
            // error, and their result then replaces errorInfo, so a failure there is returned even
            // though the proposal was already written.
            var errorInfo = ExecuteSaveProposal(proposal);

            if (errorInfo == null && proposal.ProposalCustomDefinitionValues != null)
            {
                errorInfo = IdentityService.Repository<IProposalCustomDefinitionValuesRepository>().Save(proposal.ProposalCustomDefinitionValues);

                Proposal locallyLoadedProposal = new Proposal();
                // After the custom definition save, whatever its result, the cached copy in
                // LoadedProposals with the same InternalProposalID takes on the saved proposal's
                // values. When ProposalCustomDefinitionValues is null this step is skipped, so the
                // cached copy is not updated.
                if (LoadedProposals != null)
                {
                    locallyLoadedProposal = LoadedProposals.FirstOrDefault(item => item.InternalProposalID == proposal.InternalProposalID);
                    if (locallyLoadedProposal != null)
                    {
                        locallyLoadedProposal.AssignFrom(proposal);
                    }
                }
            }
            return errorInfo;
        }
    }
}
