/*
 * Private helpers of the proposal service that fill in related data on proposals when asked for,
 * copy custom field values from one proposal to another, save proposals, find them and track
 * per-proposal lock counters. Proposal lookups try the service's in-memory state (CurrentProposal,
 * LoadedProposals, SourceProposal) before querying the repository, and a repository hit is kept in
 * SourceProposal. UpdateProposalInCache swaps a fresh instance into LoadedProposals.
 * GetLockCounter and SetLockCounter share the ProposalLockCounters dictionary and each creates it
 * when it is null. ExecuteSaveProposal writes the configuration protocol, then saves the proposal,
 * then runs the collected SQL statements, and stops at the first step that returns error info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using System.Linq.Expressions;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Autofac;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
    public partial class ProposalService : ServiceBase, IProposalService
    {
        #region Helpers

        /// <summary>
        /// Loads only the related objects whose paths appear in propertyNameList, and only those
        /// still null, so repeated names or objects loaded earlier cause no second load. Paths are
        /// matched with string Contains, so the name "Proposal.Owner1.Person" also meets the
        /// "Proposal.Owner1" check. In one iteration the owner is therefore set from the user table
        /// first, and its Person is then loaded from the repository further down.
        /// </summary>
        private void LoadCompaniesPersonsAndOwnersForProposalView(
            Proposal proposal,
            List<string> propertyNameList,
            CustomDefinitionInfos customDefinitionInfos,
            Hashtable hashtableUsers)
        {
            // With an empty list nothing is loaded at all, not even the custom definition values.
            if (propertyNameList.Count == 0)
            {
                return;
            }

            // Custom definition values are loaded at most once per call. The first custom property
            // listed as "Proposal.<CustomPropertyName>" starts the load, and the loop breaks right
            // after it.
            if (proposal.ProposalCustomDefinitionValues == null)
            {
                foreach (var item in customDefinitionInfos)
                {
                    if (propertyNameList.Contains($"{nameof(Proposal)}.{item.CustomPropertyName}"))
                    {
                        if (proposal.ProposalCustomDefinitionValues != null)
                        {
                            break;
                        }

                        IdentityService.Repository<IProposalsRepository>().LoadCustomDefinitionValues(proposal);
                        break;
                    }
                }
            }

            // Each property name is tested against every path below. One name can trigger several
            // loads, for example an owner followed by that owner's person.
            foreach (string propertyName in propertyNameList)
            {
                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.Company1)}")
                    && proposal.Company1 == null)
                {
                    IdentityService.Repository<IProposalsRepository>().LoadCompanies(proposal, LoadCompaniesSet.Company1ID);
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.Company2)}")
                    && proposal.Company2 == null)
                {
                    IdentityService.Repository<IProposalsRepository>().LoadCompanies(proposal, LoadCompaniesSet.Company2ID);
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.Company3)}")
                    && proposal.Company3 == null)
                {
                    IdentityService.Repository<IProposalsRepository>().LoadCompanies(proposal, LoadCompaniesSet.Company3ID);
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.Company4)}")
                    && proposal.Company4 == null)
                {
                    IdentityService.Repository<IProposalsRepository>().LoadCompanies(proposal, LoadCompaniesSet.Company4ID);
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.RepresentativeCompany)}")
                    && proposal.RepresentativeCompany == null)
                {
                    IdentityService.Repository<IProposalsRepository>().LoadCompanies(proposal, LoadCompaniesSet.RepresentativeCompanyID);
                }

                // Owners are not read from the repository. They are looked up by ID in
                // hashtableUsers. A missing key, or an entry that is not an LBUser, leaves the
                // owner null, and so the Owner.Person step below is skipped as well.
                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.Owner1)}")
                    && proposal.Owner1 == null)
                {
                    if (proposal.Owner1ID.HasValue)
                    {
                        proposal.Owner1 = hashtableUsers[proposal.Owner1ID] as LBUser;
                    }
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.Owner2)}")
                    && proposal.Owner2 == null)
                {
                    if (proposal.Owner2ID.HasValue)
                    {
                        proposal.Owner2 = hashtableUsers[proposal.Owner2ID] as LBUser;
                    }
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.Owner3)}")
                    && proposal.Owner3 == null)
                {
                    if (proposal.Owner3ID.HasValue)
                    {
                        proposal.Owner3 = hashtableUsers[proposal.Owner3ID] as LBUser;
                    }
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.Person1)}")
                    && proposal.Person1 == null)
                {
                    IdentityService.Repository<IProposalsRepository>().LoadPersons(proposal, LoadPersonsSet.Person1);
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.Person2)}")
                    && proposal.Person2 == null)
                {
                    IdentityService.Repository<IProposalsRepository>().LoadPersons(proposal, LoadPersonsSet.Person2);
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.Person3)}")
                    && proposal.Person3 == null)
                {
                    IdentityService.Repository<IProposalsRepository>().LoadPersons(proposal, LoadPersonsSet.Person3);
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.Person4)}")
                    && proposal.Person4 == null)
                {
                    IdentityService.Repository<IProposalsRepository>().LoadPersons(proposal, LoadPersonsSet.Person4);
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.PersonSignature1)}")
                    && proposal.PersonSignature1 == null)
                {
                    IdentityService.Repository<IProposalsRepository>().LoadPersons(proposal, LoadPersonsSet.PersonSignature1);
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.PersonSignature2)}")
                    && proposal.PersonSignature2 == null)
                {
                    IdentityService.Repository<IProposalsRepository>().LoadPersons(proposal, LoadPersonsSet.PersonSignature2);
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.RepresentativePerson)}")
                    && proposal.RepresentativePerson == null)
                {
                    IdentityService.Repository<IProposalsRepository>().LoadPersons(proposal, LoadPersonsSet.RepresentativePerson);
                }

                // This check must stay below the Owner1 assignment. For "Proposal.Owner1.Person"
                // that assignment has just filled Owner1 from the user table, so the person can be
                // loaded in the same pass. If the order were swapped, Owner1 would still be null
                // here.
                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.Owner1)}.{nameof(LBUser.Person)}")
                    && proposal?.Owner1 != null && proposal.Owner1.Person == null)
                {
                    if (proposal.Owner1.PersonID != null)
                    {
                        proposal.Owner1.Person = IdentityService.Repository<IPersonsRepository>().LoadByPrimaryKey((Guid)proposal.Owner1.PersonID, true);
                    }
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.Owner2)}.{nameof(LBUser.Person)}")
                    && proposal?.Owner2 != null && proposal.Owner2.Person == null)
                {
                    if (proposal.Owner2.PersonID != null)
                    {
                        proposal.Owner2.Person = IdentityService.Repository<IPersonsRepository>().LoadByPrimaryKey((Guid)proposal.Owner2.PersonID, true);
                    }
                }

                if (propertyName.Contains($"{nameof(Proposal)}.{nameof(Proposal.Owner3)}.{nameof(LBUser.Person)}")
                    && proposal?.Owner3 != null && proposal.Owner3.Person == null)
                {
                    if (proposal.Owner3.PersonID != null)
                    {
                        proposal.Owner3.Person = IdentityService.Repository<IPersonsRepository>().LoadByPrimaryKey((Guid)proposal.Owner3.PersonID, true);
                    }
                }
            }
        }

        /// <summary>
        /// Gives the destination new value items rather than shared ones. Each source value is
        /// matched by CustomFieldName to the current proposal definitions. Values whose field no
        /// longer has a definition are dropped, and only StringValue is carried over. If the source
        /// has no values or a null collection, the destination collection is left as it was.
        /// </summary>
        private void CopyCustomDefinitionValues(Proposal sourceProposal, Proposal destinationProposal)
        {
            if (sourceProposal.ProposalCustomDefinitionValues?.Count > 0)
            {
                destinationProposal.ProposalCustomDefinitionValues = new ProposalCustomDefinitionValues();
                // Definitions are read once, before the loop, and every source item is matched
                // against this list. SingleOrDefault throws if two definitions share a field name.
                var proposalCustomDefinitionInfos = customDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Proposal, false);
                foreach (var sourceProposalProposalCustomDefinitionValueItem in sourceProposal.ProposalCustomDefinitionValues)
                {
                    var proposalCustomDefinitionInfo = proposalCustomDefinitionInfos.SingleOrDefault(item => (item.CustomFieldName == sourceProposalProposalCustomDefinitionValueItem.ProposalCustomDefinitionItem.CustomFieldName));
                    if (proposalCustomDefinitionInfo != null)
                    {
                        var proposalCustomDefinitionItem = proposalCustomDefinitionInfo.Item as ProposalCustomDefinitionItem;
                        var newProposalCustomDefinitionValueItem = new ProposalCustomDefinitionValueItem();
                        newProposalCustomDefinitionValueItem.Proposal = destinationProposal;
                        newProposalCustomDefinitionValueItem.ProposalCustomDefinitionID = proposalCustomDefinitionItem.ProposalCustomDefinitionID;
                        newProposalCustomDefinitionValueItem.ProposalCustomDefinitionItem = proposalCustomDefinitionItem;
                        // Each copied value gets a new key, and ProposalID comes from the
                        // destination. The destination therefore needs its InternalProposalID
                        // before this method is called.
                        newProposalCustomDefinitionValueItem.ProposalCustomValuesItemID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
                        newProposalCustomDefinitionValueItem.ProposalID = destinationProposal.InternalProposalID;
                        newProposalCustomDefinitionValueItem.StringValue = sourceProposalProposalCustomDefinitionValueItem.StringValue;
                        destinationProposal.ProposalCustomDefinitionValues.Add(newProposalCustomDefinitionValueItem);
                    }
                }
            }
        }

        /// <summary>
        /// Undoes a new proposal that failed to be created. Its complement table data is deleted
        /// first, and the proposal is marked as deleted. The save then carries out the deletion in
        /// the repository.
        /// </summary>
        private void CreateNewProposalExceptionDelegate(Exception e, Proposal newProposal)
        {
            var newMessage = new MessageInfo();
            newMessage.TermId = "CreateNewProposalException";
            newMessage.SubsitutionFields = new object[] { e.Message };
            complementTableService.DeleteProposal(this, newProposal);
            // MarkAsDeleted must come before ExecuteSaveProposal. Otherwise the save would write
            // the failed proposal instead of removing it.
            newProposal.MarkAsDeleted();
            ExecuteSaveProposal(newProposal);
        }

        /// <summary>
        /// Returns null on success, or the first error info from the protocol step or the
        /// repository save. When the protocol step fails, the proposal is not saved.
        /// </summary>
        private CoreErrorInfo ExecuteSaveProposal(Proposal proposal)
        {
            // ComponentCount is refreshed from the configuration before the protocol is made and
            // the proposal is saved. If Configuration is null, the stored count stays unchanged.
            if (proposal.Configuration != null)
            {
                proposal.ComponentCount = proposal.Configuration.Count;
            }

            var coreErrorInfo = _configurationProtocolService.CreateProtocolForProposal(proposal);
            if (coreErrorInfo == null)
            {
                coreErrorInfo = IdentityService.Repository<IProposalsRepository>().Save(proposal);
            }

            if (coreErrorInfo == null)
            {
                // The collected SQL save statements run only after the proposal itself saved
                // without error.
                complementTableService.ExecuteCollectedSqlStatements(TypeOfCollectedStatements.SqlSave);
            }

            return coreErrorInfo;
        }

        /// <summary>
        /// Looks in this order: CurrentProposal, LoadedProposals, SourceProposal, and last the
        /// repository by header filter. An empty ID returns null at once. A proposal loaded from
        /// the repository replaces SourceProposal, so the next lookup of the same ID needs no
        /// query. Returns null if no source has it.
        /// </summary>
        private Proposal FindProposal(Guid proposalID)
        {
            if (proposalID.IsEmpty())
            {
                return null;
            }

            if (CurrentProposal?.InternalProposalID == proposalID)
            {
                return CurrentProposal;
            }

            Proposal foundProposal = null;
            if (LoadedProposals != null)
            {
                foundProposal = LoadedProposals.FirstOrDefault(p => p.InternalProposalID == proposalID);
            }

            if (foundProposal == null)
            {
                if (SourceProposal != null && SourceProposal.InternalProposalID == proposalID)
                {
                    foundProposal = SourceProposal;
                }
                else
                {
                    var filterConditions = new Dictionary<string, object>();
                    filterConditions.Add("KONFIG_BELEG_ID", proposalID);
                    // The filter already restricts the result to the ID. FirstOrDefault compares
                    // InternalProposalID again and takes the first match, or null when the query
                    // returns nothing.
                    foundProposal = IdentityService.Repository<IProposalsRepository>().LoadHeadersByFilterConditions(filterConditions).FirstOrDefault(p => p.InternalProposalID == proposalID);
                    if (foundProposal != null)
                    {
                        SourceProposal = foundProposal;
                    }
                }
            }

            return foundProposal;
        }

        /// <summary>
        /// Unknown IDs read as 0. The dictionary is created when missing, but no entry is added for
        /// the ID.
        /// </summary>
        private int GetLockCounter(Guid internalProposalID)
        {
            if (ProposalLockCounters == null)
            {
                ProposalLockCounters = new Dictionary<Guid, int>();
            }

            if (!ProposalLockCounters.ContainsKey(internalProposalID))
            {
                return 0;
            }

            return ProposalLockCounters[internalProposalID];
        }


        /// <summary>
        /// Batches the loading of companies. Company1ID and Company2ID of all proposals are
        /// collected, read with one GetCompanies call and then assigned. Region profiles are also
        /// loaded once for the whole set. A null collection returns before any repository call.
        /// Companies missing from the result leave the proposal's property unchanged.
        /// </summary>
        private void InitializeLoadedProposals(DataAccess.Core.Proposals.Proposals proposals)
        {
            if (proposals == null)
            {
                return;
            }

            // The list may hold the same ID more than once, for example when several proposals
            // share a customer. It is passed to GetCompanies as it is.
            var companyIdList = new List<Guid>();
            foreach (var proposal in proposals)
            {
                if (proposal.Company1ID.HasValue)
                {
                    companyIdList.Add(proposal.Company1ID.Value);
                }

                if (proposal.Company2ID.HasValue)
                {
                    companyIdList.Add(proposal.Company2ID.Value);
                }
            }

            var companyDictionary = IdentityService.Repository<ICompaniesRepository>().GetCompanies(companyIdList);
            var regionProfiles = IdentityService.Repository<IRegionProfilesRepository>().LoadRegionProfiles();
            foreach (var proposal in proposals)
            {
                // The assignments are wrapped in BeginUpdate and EndUpdate, so each proposal gets
                // one update bracket for all its changes.
                proposal.BeginUpdate();
                if (proposal.Company1ID.HasValue)
                {
                    if (companyDictionary.ContainsKey(proposal.Company1ID.Value))
                    {
                        proposal.Company1 = companyDictionary[proposal.Company1ID.Value];
                    }
                }

                if (proposal.Company2ID.HasValue)
                {
                    if (companyDictionary.ContainsKey(proposal.Company2ID.Value))
                    {
                        proposal.Company2 = companyDictionary[proposal.Company2ID.Value];
                    }
                }

                if (proposal.ProfileID.HasValue)
                {
                    // Proposals whose ProfileID has no matching region profile keep their current
                    // Profile.
                    var profile = regionProfiles.FirstOrDefault(x => x.ProfileID == proposal.ProfileID);
                    if (profile != null)
                    {
                        proposal.Profile = profile;
                    }
                }
                proposal.EndUpdate();
            }
        }

        /// <summary>
        /// In every mode this clears the modifier data, sets StatusLK to userId and removes any
        /// travel mode lock. Only FromConfiguration also fills in project data, owner, type,
        /// currency, statuses and values that depend on the company.
        /// </summary>
        private void InitializeProposal(Guid userId, Proposal newProposal, NewProposalCreationMode creationMode)
        {
            newProposal.Modifier = null;
            newProposal.ModifyDate = null;
            newProposal.StatusLK = userId;
            newProposal.TravelModeLockState = TravelModeLockState.NoLock;
            newProposal.TravelModeLockID = null;

            if (creationMode == NewProposalCreationMode.FromConfiguration)
            {
                // Country, business field and both company IDs are copied from the project before
                // LoadCompanies runs. The companies loaded below are therefore the project's
                // companies.
                if (newProposal.InternalProjectID != null)
                {
                    var project = IdentityService.Repository<IProjectsRepository>().LoadByPrimaryKey((Guid)newProposal.InternalProjectID);
                    if (project != null)
                    {
                        newProposal.InstallationCountry = project.InstallationCountry;
                        newProposal.BusinessField = project.BusinessField;
                        newProposal.Company1ID = project.Company1ID;
                        newProposal.Company2ID = project.Company2ID;
                    }
                }

                // ReferenceDate is set here because the exchange rate lookup below uses it.
                // BasicCurrency also has to be set before that lookup.
                newProposal.ReferenceDate = DateTime.UtcNow;
                newProposal.Owner1ID = userId;
                newProposal.ProposalType = (int)ProposalTypeEnums.ProposalType.Offer;
                newProposal.BasicCurrency = _sysSettingsService.GetParameterValue(SysSettingsParameter.DefaultCurrency);
                newProposal.StatusBA = (int)ProposalStatusBAEnums.StatusBA.Created;
                newProposal.StatusGK = (int)StatusGKValues.InProgress;
                // The flags are combined, so Company1 and Company2 are both loaded in one call.
                IdentityService.Repository<IProposalsRepository>().LoadCompanies(newProposal, LoadCompaniesSet.Company1ID | LoadCompaniesSet.Company2ID);

                // If there is no Company2, the target currency, exchange rate, Language1 and
                // representative IDs stay unset. Only the base currency defaults are applied then.
                if (newProposal.Company2 != null)
                {
                    // The rate is looked up from the system default currency to Company2's target
                    // currency, as of the reference date set above.
                    newProposal.TargetCurrency = newProposal.Company2.TargetCurrency;
                    newProposal.ExchangeRate = _currencyService.GetExchangeRateValue(
                        newProposal.BasicCurrency,
                        newProposal.TargetCurrency,
                        newProposal.ReferenceDate);
                    newProposal.Language1 = newProposal.Company2.Language;

                    newProposal.RepresentativeCompanyID = newProposal.Company2?.RepresentativeCompanyID;
                    newProposal.RepresentativePersonID = newProposal.Company2?.RepresentativePersonID;
                }
            }
        }

        /// <summary>
        /// Fills the configuration item's custom definition values through the configuration
        /// repository.
        /// </summary>
        private void LoadConfigurationItemCustomDefinitionValues(ConfigurationItem configurationItem)
        {
            IdentityService.Repository<IConfigurationRepository>().LoadCustomDefinitionValues(configurationItem);
        }

        /// <summary>
        /// An ID with no entry is always added, even with a value of 0 or less. For an existing ID,
        /// a value of 0 or less removes the entry and any other value overwrites it. Example:
        /// calling SetLockCounter(id, 2) and then SetLockCounter(id, 0) removes the entry, and
        /// GetLockCounter(id) then returns 0.
        /// </summary>
        private void SetLockCounter(Guid internalProposalID, int value)
        {
            if (ProposalLockCounters == null)
            {
                ProposalLockCounters = new Dictionary<Guid, int>();
            }

            if (!ProposalLockCounters.ContainsKey(internalProposalID))
            {
                ProposalLockCounters.Add(internalProposalID, value);
            }
            else
            {
                if (value <= 0)
                {
                    ProposalLockCounters.Remove(internalProposalID);
                }
                else
                {
                    ProposalLockCounters[internalProposalID] = value;
                }
            }
        }

        /// <summary>
        /// Only replaces a proposal that is already in LoadedProposals, matched by
        /// InternalProposalID. A proposal not found there, or a null LoadedProposals, leaves the
        /// cache unchanged. The old instance is removed and the passed instance added, so later
        /// lookups return the new object.
        /// </summary>
        private void UpdateProposalInCache(Proposal proposal)
        {
            var foundProposal = LoadedProposals?.FirstOrDefault(item => item.InternalProposalID == proposal.InternalProposalID);
            if (foundProposal != null)
            {
                LoadedProposals.Remove(foundProposal);
                LoadedProposals.Add(proposal);
            }
        }

        #endregion
    }
}
