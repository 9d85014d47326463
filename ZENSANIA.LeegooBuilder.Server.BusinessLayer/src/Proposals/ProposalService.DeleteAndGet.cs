/*
 * Deletes proposals and loads proposals, their configurations, attributes and header lists for the
 * proposal service. Deletion validates the request, asks the scripting event whether the delete
 * may proceed, removes dependent data and saves the proposal marked as deleted. Header loads store
 * their result in the shared LoadedProposals list, then run the on-load program event and
 * initialise the loaded headers, in that order. Several methods read or replace the shared
 * CurrentProposal, so a later call sees whatever proposal an earlier call left there.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using ZENSANIA.EntityHelpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
	/// <summary>
	/// This service handles everything about loading (full loaded proposals/ headers) before that but mostly in the configurator.
	/// </summary>
	public partial class ProposalService : ServiceBase,
		IProposalService
	{
		#region implementation of IProposalService
		public bool DeleteProposal(string proposalID, ILBUsersService lbUsersService, ICompaniesAndPersonsService companiesAndPersonsService, IScriptingService scriptingService, out string errorMessage)
		{
			TraceLogHelper.Log("DeleteProposal: Load Proposal Header");
			var loadedProposal = IdentityService.Repository<IProposalsRepository>().LoadByProposalID(proposalID);
			var userID = IdentityService.LoginUserID ?? Guid.Empty;
			var memberOfUsergroups = lbUsersService.GetMembersOfOwnUsergroups(userID);
			var user = lbUsersService.GetLBUserForUserID(userID);
			// Stays null when the user is unknown, has no PersonID, or the person cannot be found,
			// so the validator gets no company to compare against.
			var agentInternalCompanyID = user?.PersonID != null ? companiesAndPersonsService.GetPersonForPersonID((Guid)user.PersonID)?.InternalCompanyID : null;
			var currentUser = lbUsersService.GetCurrentLBUser();
			var currentUsergroups = lbUsersService.GetMembersOfOwnUsergroups(currentUser.UserID);
			errorMessage = ServerValidator.ValidatePrerequisitesDeleteProposal(loadedProposal, memberOfUsergroups, agentInternalCompanyID, currentUser, currentUsergroups, CurrentLBUser.IsTraveling, _sysSettingsService.GetParameterValue(SysSettingsParameter.CountOfProposalInSearchForSalesagent));

			// The checkout check runs only when validation returned no message, and then writes
			// its own out errorMessage.
			if (!string.IsNullOrEmpty(errorMessage) || !CheckUseProposalBasedOnCheckoutStatus(loadedProposal, out errorMessage))
			{
				return false;
			}

			TraceLogHelper.Log("DeleteProposal: ProgramEventService.DeleteProposal");
			// The scripting event can veto the delete: errors throw, and a false first return
			// value throws with the second return value as the message. A non-bool first value
			// lets the delete continue.
			var scriptResult = ProgramEventService.DeleteProposal(loadedProposal);
			if (scriptResult.HasErrors)
			{
				throw new Exception(scriptResult.MessageAsString);
			}
			if(scriptResult.ReturnValues[0] is bool scriptFlag && !scriptFlag)
			{
				errorMessage = scriptResult.ReturnValues[1].ToString();
				throw new Exception(errorMessage);
			}

			// Complement tables and the configuration protocol are removed before the proposal
			// itself is marked and saved.
			TraceLogHelper.Log("DeleteProposal: Delete Complement Tables");
			complementTableService.DeleteProposal(this, loadedProposal);

			TraceLogHelper.Log("DeleteProposal: Delete Protocol");
			_configurationProtocolService.DeleteProtocolForProposal(loadedProposal);

			loadedProposal.MarkAsDeleted();

			TraceLogHelper.Log("DeleteProposal: SaveProposal");
			// A non-null result is the save error; its message is returned with false instead of
			// being thrown.
			var error = ExecuteSaveProposal(loadedProposal);
			TraceLogHelper.Log("DeleteProposal: Finished");

			if (error != null)
			{
				errorMessage = error.Message;
				return false;
			}

			errorMessage = string.Empty;
			return true;
		}

		public Tuple<GlobalAttributes, LocalAttributes> GetAttributes(Guid configurationItemID, int[] path)
		{
			using (new DebugStopWatch("GetAttributes"))
			{
				// The path gives the child index at each level, starting from the root tree item
				// of the current proposal's configuration.
				var item = CurrentProposal.Configuration.Root.RootTreeItem.GetTreeItemAt(path);
				// Attributes are loaded into the tree item first, so the tuple holds filled
				// collections.
				LoadAttributes(item.Value);

				var cnt = item.Value.GlobalAttributes.Count();
				return new Tuple<GlobalAttributes, LocalAttributes>(item.Value.GlobalAttributes, item.Value.LocalAttributes);
			}
		}

		/// <summary>
		/// Used by the SAPTransferServer before Proposal is set => Don't remove!!!
		/// </summary>
		public DataAccess.Core.System.CalculationData GetCalculationDataForProposal(Guid internalProposalId, string viewName, string language, Guid userID)
		{
			using (new DebugStopWatch("GetCalculationDataForProposal"))
			{
				// A proposal is loaded only when none is current; an existing CurrentProposal is
				// used as it is.
				if (CurrentProposal == null)
				{
					CurrentProposal = GetProposal(internalProposalId);
				}

				var calculationData = IdentityService.Repository<IConfigurationRepository>().GetCalculationDataForBranch(CurrentProposal.Configuration, viewName, language, userID);
				// The calculation data is tagged with the internal ID of the proposal it was built
				// from.
				calculationData.ProposalId = CurrentProposal.InternalProposalID;
				return calculationData;
			}
		}

		public Configuration GetConfiguration(Guid proposalID, out String errorMessage)
		{
			errorMessage = string.Empty;

			using (new DebugStopWatch("GetConfiguration"))
			{
				// Replaces the shared CurrentProposal, which stays null when the ID is not found.
				CurrentProposal = GetProposal(proposalID);

				if (CurrentProposal == null)
				{
					errorMessage = "NoProposalSelected";
					return null;
				}

				var result = LoadConfiguration(CurrentProposal, false, false);

				// A non-null result carries a load error; the configuration is still returned
				// together with its message.
				if (result != null)
				{
					errorMessage = result.Message;
				}

				return CurrentProposal.Configuration;
			}
		}

		public GlobalAttributesDictionary GetGlobalAttributes(IList<Guid> componentIDs)
		{
			return IdentityService.Repository<IGlobalAttributesRepository>().GetGlobalAttributes(componentIDs);
		}

		public LocalAttributesDictionary GetLocalAttributes(IList<Guid> componentIDs)
		{
			return IdentityService.Repository<ILocalAttributesRepository>().GetLocalAttributes(componentIDs);
		}

		public Proposal GetProposal(Guid internalProposalId, bool doNotUseCache = false)
		{
			// Unless told to skip it, the already loaded proposals are searched first, and the
			// repository is queried only on a miss.
			if (!doNotUseCache){ 
				var loadedProposal = FindProposal(internalProposalId);
				if (loadedProposal != null)
				{
					return loadedProposal;
				}
			}

			return IdentityService.Repository<IProposalsRepository>().LoadByPrimaryKey(internalProposalId);
		}
		public Proposal GetProposalByProposalID(string proposalID)
		{
			return IdentityService.Repository<IProposalsRepository>().LoadByProposalID(proposalID);
		}

		public DataAccess.Core.Proposals.Proposals GetProposals(Guid projectID, IEnumerable<ProjectInfo> loadedProjectInfos = null)
		{
			using (new DebugStopWatch("GetProposals"))
			{
				// An empty project ID loads every header the current user may see; otherwise only
				// the headers of that project are loaded.
				if (projectID == Guid.Empty)
				{
					LoadedProposals = IdentityService.Repository<IProposalsRepository>().LoadHeaders(CurrentLBUser, ListProposalUserRightEnums);
				}
				else
				{
					LoadedProposals = IdentityService.Repository<IProposalsRepository>().LoadHeadersByProjectID(projectID, CurrentLBUser, ListProposalUserRightEnums);
				}


				ProcessOnLoadProposalsProgramEvent(loadedProjectInfos);

				InitializeLoadedProposals(LoadedProposals);
				return LoadedProposals;
			}
		}

		public DataAccess.Core.Proposals.Proposals GetFavoriteProposals(DataAccess.Core.System.LBUser currentUser)
		{
			var favorites = FavoritesService.GetFavorites(currentUser.UserID);
			var favoriteProposalIds = new List<Guid>();
			// Collects the IDs of the user's proposal favourites and then loads those headers with
			// the same user-right filter.
			favorites.ProposalFavorites
				.ForEach(item => favoriteProposalIds.Add(item.Id));

			return GetProposals(favoriteProposalIds, currentUser, ListProposalUserRightEnums);
		}

		public void ClearFavoritesCache()
		{
			FavoritesService.ClearFavoritesCache();
		}

		public DataAccess.Core.Proposals.Proposals GetProposalsByFilterConditions(Dictionary<string, object> filterConditions)
		{
			using (new DebugStopWatch("GetProposalsByFilterConditions"))
			{
				LoadedProposals = IdentityService.Repository<IProposalsRepository>().LoadHeadersByFilterConditions(filterConditions);

				ProcessOnLoadProposalsProgramEvent(null);

				InitializeLoadedProposals(LoadedProposals);
				return LoadedProposals;
			}
		}
		#region Private Methods
		/// <summary>
		/// required for projects (We need ID and PID)
		/// </summary>
		private ProposalsResponse LoadProposalsByFilter(FilterQuery filterProposal, IEnumerable<ProjectInfo> loadedProjectInfos, bool mustAddFavorites, bool skipFillingCache)
		{
			// On a repository error the response is returned at once, without favourites, text
			// filtering or events.
			var proposalsResponse = IdentityService.Repository<IProposalsRepository>().LoadHeaders(filterProposal, CurrentLBUser, ListProposalUserRightEnums);

			if (proposalsResponse.ErrorInfo != null)
			{
				return proposalsResponse;
			}

			var allProposals = proposalsResponse.ObjectData;

			if (mustAddFavorites)
			{
				var favoriteEnumerable = IdentityService.Repository<IProposalsRepository>().LoadHeaders(new FilterProposal { FavoriteUserID = CurrentLBUser.UserID }, CurrentLBUser, ListProposalUserRightEnums);

				foreach (var favoriteProposal in favoriteEnumerable.ObjectData)
				{
					// Favourites already in the result, matched by InternalProposalID, are skipped
					// so that no proposal appears twice.
					if (!allProposals.Any(item => item.InternalProposalID == favoriteProposal.InternalProposalID))
					{
						allProposals.Add(favoriteProposal);
					}
				}
			}

			// The text filter runs after favourites are merged, so favourites must match the
			// search term too.
			allProposals = FullTextFilter(allProposals, filterProposal);

			proposalsResponse.ObjectData = allProposals;

			// With skipFillingCache the event gets the local list by reference and LoadedProposals
			// is left unchanged; otherwise the list becomes LoadedProposals before the event runs.
			if (skipFillingCache)
			{
				ProcessOnLoadProposalsProgramEvent(ref allProposals, loadedProjectInfos);
			}
			else
			{
				LoadedProposals = allProposals;

				ProcessOnLoadProposalsProgramEvent(loadedProjectInfos);
			}

			InitializeLoadedProposals(allProposals);
			return proposalsResponse;
		}

		private DataAccess.Core.Proposals.Proposals FullTextFilter(DataAccess.Core.Proposals.Proposals proposals, FilterQuery query)
		{
			try
			{
				// Only a FilterProposal with a non-empty TextSearchTerm triggers filtering; any
				// other query returns the list unchanged.
				var filterProposals = query as FilterProposal;
				if (filterProposals == null)
				{
					return proposals;
				}

				if (string.IsNullOrEmpty(filterProposals.TextSearchTerm))
				{
					return proposals;
				}

				var filteredProposals = new DataAccess.Core.Proposals.Proposals();
				// The same set is passed to every match call, so results gathered for one proposal
				// are kept for the following ones.
				var singleThreadSearchResult = new HashSet<Guid>();
				var i = 0;
				foreach (var proposal in proposals)
				{
					// Progress is reported before each proposal, from the count already checked:
					// with 4 proposals the values are 0, 25, 50 and 75.
					var percentage = Extensions.ToInt32(100.0 / proposals.Count * i++);

					var parameter = new TermIdParameterInfo();
					parameter.Add("SearchingLongtextsInProposal", new[] { proposal.ProposalID });

					_client.SetBusyIndicator(new BusyIndicatorState { IsBusy = true, IsTopMost = true, Percentage = percentage }, parameter);
					if (ProposalMatchesSearchTerm(proposal.InternalProposalID, filterProposals, singleThreadSearchResult))
					{
						filteredProposals.Add(proposal);
					}
				}

				return filteredProposals;
			}
			catch (Exception e)
			{
				// If the search fails, the error is logged and the unfiltered list is returned.
				TraceLogHelper.Log(e.Message);
				return proposals;
			}
			finally
			{
				// The finally block turns the busy indicator off again, whether the search
				// returned early, completed or failed.
				_client.SetBusyIndicator(new BusyIndicatorState { IsBusy = false, IsTopMost = false }, false);
			}
		}
		#endregion
		#endregion
	}
}
