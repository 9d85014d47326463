using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using ZENSANIA.BasicHelpers.Extensions.Extensions;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Entities.Helpers;
using NLog;
using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using Microsoft.EntityFrameworkCore;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using Autofac.Features.OwnedInstances;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
	public partial class ProposalService : ServiceBase, IProposalService
	{
		public ResultType SaveCalculationInputData(IEnumerable<CellDataObjectUpdateInfo> data)
		{
			using (new DebugStopWatch("SaveCalculationInputData"))
			{
				//Check DataProtocol Is Enabled
				if (_configurationProtocolService.CreateProtocolForConfiguration(CurrentProposal.Configuration) != null)
					return ResultType.Ok;

				//Check UserID is valid
				var userID = IdentityService.LoginUserID;
				if (!userID.HasValue)
				{
					// Hier wird ein Fallback ausgeführt, wenn der DesktopClient noch ohne Authentifizierung arbeitet
					// Über den DataContext wird der erste User dieser Tabelle gelesen.
					// Wenn das ausgelesene UserItem gefunden wird, dann wird der Proposal diesem User zugewiesen.
					using (var db = _dbFactory.Create())
					{
						// Fallback for unauthenticated desktop clients: the first user from the
						// table is used as owner of the saved data.
						userID = db.GetFallbackUser();
					}
				}
				// Without any user, saving is skipped silently and still reports Ok.
				if (!userID.HasValue)
					return ResultType.Ok;

				return IdentityService.Repository<IConfigurationRepository>().SaveCalculationInputData(CurrentProposal.Configuration, data, userID.Value);
			}
		}

		/// <summary>
		/// Saves one or more Customers of a Proposal
		/// </summary>
		/// <param name="proposal"></param>
		/// <returns></returns>
		public CoreErrorInfo SaveProposalCustomer(Proposal proposal)
		{
			if (proposal.State() == ObjectState.Unchanged)
				return null;

			LoadCompaniesSet loadCompanies = 0;
			LoadPersonsSet loadPersons = 0;

			// Modified property names must be captured before saving, because saving resets the
			// change tracker's original values.
			var modifiedProperties = proposal.ChangeTracker.OriginalValues.Keys.ToArray();

			// Address objects are reloaded only after a successful save, and only for the changed
			// company and person references.
			CoreErrorInfo coreErrorInfo = ExecuteSaveProposal(proposal);

			if (coreErrorInfo == null)
			{
				// jetzt die Adressen nachladen
				foreach (var modifiedProperty in modifiedProperties)
				{
					switch (modifiedProperty)
					{
						case Proposal.PropertyNames.Company1ID:
							loadCompanies |= LoadCompaniesSet.Company1ID;
							break;
						case Proposal.PropertyNames.Company2ID:
							loadCompanies |= LoadCompaniesSet.Company2ID;
							break;
						case Proposal.PropertyNames.Company3ID:
							loadCompanies |= LoadCompaniesSet.Company3ID;
							break;
						case Proposal.PropertyNames.Company4ID:
							loadCompanies |= LoadCompaniesSet.Company4ID;
							break;
						case Proposal.PropertyNames.RepresentativeCompanyID:
							loadCompanies |= LoadCompaniesSet.RepresentativeCompanyID;
							break;

						case Proposal.PropertyNames.Person1ID:
							loadPersons |= LoadPersonsSet.Person1;
							break;
						case Proposal.PropertyNames.Person2ID:
							loadPersons |= LoadPersonsSet.Person2;
							break;
						case Proposal.PropertyNames.Person3ID:
							loadPersons |= LoadPersonsSet.Person3;
							break;
						case Proposal.PropertyNames.Person4ID:
							loadPersons |= LoadPersonsSet.Person4;
							break;
						case Proposal.PropertyNames.PersonSignature1ID:
							loadPersons |= LoadPersonsSet.PersonSignature1;
							break;
						case Proposal.PropertyNames.PersonSignature2ID:
							loadPersons |= LoadPersonsSet.PersonSignature2;
							break;
						default:
							continue;
					}
				}

				// Flags enums start at 0, so a positive value means at least one reference
				// changed.
				if (loadCompanies > 0)
					IdentityService.Repository<IProposalsRepository>().LoadCompanies(proposal, loadCompanies);

				if (loadPersons > 0)
					IdentityService.Repository<IProposalsRepository>().LoadPersons(proposal, loadPersons);
			}

			return coreErrorInfo;
		}

		public ProposalReturns SaveProposalCustomerThin(Proposal proposal)
		{
			if (proposal.State() == ObjectState.Unchanged)
				return null;

			var modifiedProperties = proposal.ChangeTracker.OriginalValues.Keys.ToArray();

			var coreErrorInfo = SaveProposalCustomer(proposal);

			//Get customer as objects from cache/db
			var proposalReturns = new ProposalReturns();
			proposalReturns.CoreErrorInfo = coreErrorInfo;

			if (coreErrorInfo == null)
			{
				//get Customer / persons for proposal
				foreach (var modifiedProperty in modifiedProperties)
				{
					switch (modifiedProperty)
					{
						case Proposal.PropertyNames.Company1ID:
							proposalReturns.CompaniesOfProposal.Add(1, proposal.Company1);
							break;
						case Proposal.PropertyNames.Company2ID:
							proposalReturns.CompaniesOfProposal.Add(2, proposal.Company2);
							break;
						case Proposal.PropertyNames.Company3ID:
							// Keys are bit values matching the load flags: Company3 is 4, not 3;
							// Company4 is 8, Representative 16.
							proposalReturns.CompaniesOfProposal.Add(4, proposal.Company3);
							break;
						case Proposal.PropertyNames.Company4ID:
							proposalReturns.CompaniesOfProposal.Add(8, proposal.Company4);
							break;
						case Proposal.PropertyNames.RepresentativeCompanyID:
							proposalReturns.CompaniesOfProposal.Add(16, proposal.RepresentativeCompany);
							break;

						case Proposal.PropertyNames.Person1ID:
							proposalReturns.PersonsOfProposal.Add(1, proposal.Person1);
							break;
						case Proposal.PropertyNames.Person2ID:
							proposalReturns.PersonsOfProposal.Add(2, proposal.Person2);
							break;
						case Proposal.PropertyNames.Person3ID:
							// Person keys double likewise: Person3 is 4, Person4 is 8, signatures
							// 16 and 32.
							proposalReturns.PersonsOfProposal.Add(4, proposal.Person3);
							break;
						case Proposal.PropertyNames.Person4ID:
							proposalReturns.PersonsOfProposal.Add(8, proposal.Person4);
							break;
						case Proposal.PropertyNames.PersonSignature1ID:
							proposalReturns.PersonsOfProposal.Add(16, proposal.PersonSignature1);
							break;
						case Proposal.PropertyNames.PersonSignature2ID:
							proposalReturns.PersonsOfProposal.Add(32, proposal.PersonSignature2);
							break;
						default:
							continue;
					}
				}
			}

			return proposalReturns;
		}

		/// <summary>
		/// Signals that no Specialized Long Texts are present for proposal
		/// </summary>
		public void SetHasAnySpecializedLongTextFlag(Configuration configuration)
		{
			ConfigurationService.SetHasAnySpecializedLongTextFlag(configuration);
		}

		public CoreErrorInfo SetLockOnProposal(ILBUsersService lbUsersService, Guid internalProposalID, LockingMode lockingMode, ClientDetails currentClientDetails, out Guid? lockedByUserID)
		{
			var proposal = GetProposal(internalProposalID, true);
			if (proposal == null)
			{
				lockedByUserID = null;
				return null;
			}

			var isCalculationService = UseConcurrentEngineering(proposal);

			var userID = IdentityService.LoginUserID;

			lockedByUserID = proposal.StatusLK; // Actual status, overridden when something changed

			var lbUser = lbUsersService.GetCurrentLBUser();
			var usergroupMemberUserIDs = lbUsersService.GetMembersOfOwnUsergroups(lbUser.UserID);

			// Key identifying the client process, e.g. process 4120 on host "WS01" gives
			// "4120|WS01"; SYS_LOG lock entries are matched against it.
			var additionalLockingInformation = $"{currentClientDetails.ProcessId}|{currentClientDetails.HostName}";
			InitializeProposalRoleBasedAccessHelper(proposal);
			var preRequisitesResult = ServerValidator.ValidatePrerequisitesLockProposal(proposal, lbUser, usergroupMemberUserIDs, currentClientDetails, out var message, out var ennervationMessage);

			// Prerequisite failures block Lock and Force, but Unlock always proceeds so a lock can
			// be removed even when the user would not be allowed to take it.
			if (lockingMode != LockingMode.Unlock && !preRequisitesResult)
				return new CoreErrorInfo(new BusinessLayerException(message))
				{
					Tag = ennervationMessage
				};

			if (lockingMode == LockingMode.Lock)
			{
				if (!preRequisitesResult)
					return new CoreErrorInfo(new BusinessLayerException(message))
					{
						Tag = ennervationMessage
					};

				List<Guid> lockedBySysLog;
				using (var db = _dbFactory.Create())
				{
					// Entries are matched case-insensitively on event name and the
					// "ProcessId|HostName" key built above, so each row is a lock left by this
					// same client process.
					var list = db.SYS_LOG
								 .Where(item => item.EVENT.ToUpper() == "LockProposal".ToUpper() &&
												item.DATA_2.ToUpper() == additionalLockingInformation.ToUpper())?.Select(item => item.DATA_1)
								 .ToList();

					lockedBySysLog = new List<Guid>();
					list.ForEach((string item) => { lockedBySysLog.Add(new Guid(item)); });

					// List.Remove drops only the first match, so if SYS_LOG holds this proposal
					// twice for this client, the second entry is still unlocked here.
					lockedBySysLog.Remove(internalProposalID); // Remove one time, as this proposal should still be locked

					// Recursive call with Unlock mode; it never re-enters this Lock branch, so
					// recursion depth is one per stale proposal.
					lockedBySysLog.ForEach(item => SetLockOnProposal(lbUsersService, item, LockingMode.Unlock, currentClientDetails, out _)); // Bearbeite alle im SYS_LOG gespeicherten Lock-Artefakte und fuehre den dazugehörigen Unlock aus.

					if (userID != null && !isCalculationService)
						DACService.LockSection(IdentityService, LockSectionType.CalculationPage, proposal.InternalProposalID, additionalLockingInformation, userID.Value, true);
				}
			}
			else
			{
				if (!ServerValidator.ValidatePrerequisitesRemoveLockOnProposal(proposal, lbUser, usergroupMemberUserIDs, out message))
				{
					// A proposal that is already unlocked is not an error here; processing
					// continues so counter and SYS_LOG are still reset.
					if (message != "ProposalIsNotLocked")
						return new CoreErrorInfo(new BusinessLayerException(message));
				}
			}

			// Lock counter counts nested lock requests for this proposal; it is stored back via
			// SetLockCounter after the branch below and reset to 0 on Unlock or Force.
			var lockCounter = GetLockCounter(internalProposalID);

			// Set the lock on the proposal
			// Attention! If you want to refactor - carefully consider all combinations of locking mode 0, 2 and 3.
			if (lockingMode == LockingMode.Lock && !isCalculationService)
			{
				proposal.StatusLK = userID;
				lockCounter++;
			}
			else if (lockingMode == LockingMode.Unlock)
			{
				proposal.StatusLK = null;

				//Force unlock and clear SYS_LOG
				lockCounter = 0;

				using (var db = _dbFactory.Create())
				{
					var list = db.SYS_LOG
								 .Where(item => item.EVENT.ToUpper() == "LockProposal".ToUpper() &&
												item.DATA_1.ToUpper() == proposal.InternalProposalID.ToString().ToUpper());
					var changed = false;
					foreach (var item in list)
					{
						db.SYS_LOG.Remove(item);
						changed = true;
					}
					if (changed)
						db.SaveChanges();
				}
			}
			else
			{
				// Remove the lock by the current client
				if (lockCounter == 1 || lockingMode == LockingMode.Force)
				{
					using (var db = _dbFactory.Create())
					{
						var list = db.SYS_LOG
									 .Where(item => item.EVENT.ToUpper() == "LockProposal".ToUpper() &&
													item.DATA_1.ToUpper() == proposal.InternalProposalID.ToString().ToUpper() &&
													item.DATA_2.ToUpper() == additionalLockingInformation.ToUpper());

						var changed = false;
						foreach (var item in list)
						{
							db.SYS_LOG.Remove(item);
							changed = true;
						}
						if (changed)
							db.SaveChanges();
					}

					proposal.StatusLK = null;
				}

				// Can go below zero when releasing without a matching lock; Force resets it to 0
				// right after.
				lockCounter--;

				// Clear the lock unconditionally
				if (lockingMode == LockingMode.Force)
				{
					lockCounter = 0;
				}
			}

			// Reports the lock holder after the change, replacing the pre-change value set at the
			// start.
			lockedByUserID = proposal.StatusLK;

			SetLockCounter(internalProposalID, lockCounter);

			// Cache is updated before saving, so the cached state changes even if Save returns an
			// error.
			UpdateProposalInCache(proposal);

			return Save(proposal);
		}

		/// <summary>
		/// Cleans up the properly and safe bits. Right now only Proposal lock (implicit unlock) is removed during client shutdown
		/// </summary>
		/// <param name="cleanUpArgs">The clean up arguments.</param>
		/// <returns></returns>
		public Result ProposalCleanUp(ProposalCleanUpArgs cleanUpArgs)
		{
			// Blocks the calling thread until the async cleanup completes.
			return SynchronousAsyncRunner.Run(() => ProposalCleanUpAsync(cleanUpArgs));
		}

		/// <summary>
		/// Cleans up the propertly and safe bits. Right now only Proposal lock (implicit unlock) is removed during client shutdown
		/// </summary>
		/// <param name="cleanUpArgs">The clean up arguments.</param>
		/// <returns></returns>
		public async Task<Result> ProposalCleanUpAsync(ProposalCleanUpArgs cleanUpArgs)
		{
			try
			{
				var proposal = GetProposal(cleanUpArgs.InternalProposalID, true);

				// Cleanup runs only for proposals whose lock is already cleared; a proposal still
				// locked by a user keeps its SYS_LOG rows.
				if (proposal == null || proposal.StatusLK != null)
					return new Ok();

				if (cleanUpArgs.CleanUpActions.HasFlag(ProposalCleanUpActions.LockCleanUp))
				{
					//Force unlock and clear SYS_LOG
					await using (var db = _dbFactory.Create())
					{
						var list = db.SYS_LOG
							.Where(item => item.EVENT.ToUpper() == "LockProposal".ToUpper() &&
										   item.DATA_1.ToUpper() == proposal.InternalProposalID.ToString().ToUpper());
						var changed = false;
						foreach (var item in list)
						{
							db.SYS_LOG.Remove(item);
							changed = true;
						}
						if (changed)
							db.SaveChanges();
					}
				}

				return new Ok();
			}
			catch (Exception exc)
			{
				_logger.Error(exc);
				// Exceptions are logged and returned as the result instead of being rethrown.
				return exc;
			}
		}

		public Result SubstituteCalculationColumnDefinitionsHeaders(IEnumerable<ViewColumnDefinition> viewColumnDefinitions, Guid internalProposalID)
		{
			// Input-Validierung
			if (viewColumnDefinitions == null)
				return new Error();

			if (internalProposalID == Guid.Empty)
				return new Error();

			// Cache prüfen und ggf. laden
			if (CurrentProposal == null || internalProposalID != CurrentProposal.InternalProposalID)
			{
				CurrentProposal = LoadedProposals.FirstOrDefault(p => p.InternalProposalID == internalProposalID);
			}


			// DB-Abfrage falls nicht im Cache
			if ((CurrentProposal == null) || (internalProposalID != CurrentProposal.InternalProposalID))
				CurrentProposal = GetProposal(internalProposalID, false);

			// Fehler bei der Bearbeitung
			if ((CurrentProposal == null) || (internalProposalID != CurrentProposal.InternalProposalID))
				return new Error("ProposalId not correct");

			//Prepare field evaluator
			var evaluator = new SubstitutionFieldEvaluator(IdentityService, CurrentProposal);

			//Substitution of string containing at least one substitution
			object value = null;
			foreach (var viewColumnDefinition in viewColumnDefinitions)
			{
				// Only headers containing ':' are processed; each token starting with ':' is a
				// field name evaluated read-only.
				if (viewColumnDefinition.HeaderText.Contains(":"))
				{
					// Splitting on these separators means a placeholder ends at any of them, e.g.
					// "Price (:Currency)" yields token ":Currency".
					foreach (string substitute in viewColumnDefinition.HeaderText.Split('/', ' ', '(', ')', ';', '|', '=', ','))
					{
						if (substitute.StartsWith(":") && evaluator.EvaluateField(substitute.Remove(0, 1), out value, LoadConfigurationItemCustomDefinitionValues, ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.SysCodesSubstituteModeEnums.SubstituteMode.ReadOnly))
							viewColumnDefinition.HeaderText = viewColumnDefinition.HeaderText.Replace(substitute, value.ToString());
					}
				}
			}

			return new Ok();
		}

		/// <summary>
		/// Set status of the current proposal to ViewOnly
		/// </summary>
		public void SetProposalViewOnlyOnClient()
		{
			_client?.SetProposalViewOnlyOnClient();
		}

		/// <summary>
		/// Find all the attributes that match ALL the given words. 
		/// </summary>
		/// <param name="description">description of the attributes you are looking for</param>
		/// <param name="language">Language of the request. If we specify a language then we'll also specify the fall back language. Util.HostLanguageTwoChar otherwise (for script backward compatibility)</param>
		/// <returns>all the attributes that match all the given words or an empty array if no attribute is found</returns>
		public FindAttributeInfos FindAttributesByDescription(string description, string language = null)
		{
			return IdentityService.Repository<IProposalSelectionRepository>().FindAttributesByDescription(description, language);
		}

		/// <summary>
		/// Get a list of the attribute values based on the attribute name
		/// </summary>
		/// <param name="attributeName">the name of the attribute</param>
		/// <param name="language">the language used to get the description</param>
		/// <returns>the attribute values</returns>
		public FindAttributeValueInfos GetFindAttributeValuesByName(string attributeName, string language)
		{
			return IdentityService.Repository<IProposalSelectionRepository>().GetAttributeValuesByName(attributeName, language);
		}

		public Result<Validity> SetProposalReleaseStatus(Guid internalProposalId, ProposalStatusFixedEnum proposalStatusFixedEnum)
		{
			try
			{
				var proposal = GetProposal(internalProposalId, false);

				if (proposal == null)
					return new Error<Validity>($"Proposal with ID {internalProposalId} not found");

				return SetProposalReleaseStatusOnProposal(proposal, proposalStatusFixedEnum);
			}
			catch (Exception exc)
			{
				_logger.Error(exc);
				return new Error<Validity>(exc);
			}
		}

		[Obsolete("Use SetProposalReleaseStatus(Guid, ProposalStatusFixedEnum) instead")]
		public CoreErrorInfo SetProposalReleaseStatus(ProposalStatusFixedEnum proposalStatusFixedEnum, Proposal proposal = null)
		{
			// Without an argument, the status is set on CurrentProposal.
			if (proposal == null)
				proposal = CurrentProposal;

			Validity validity = SetProposalReleaseStatusOnProposal(proposal, proposalStatusFixedEnum);

			if (validity.IsValid)
				return null;

			// Only the first validation error is passed on; an invalid result without messages
			// gives an empty error text.
			return new CoreErrorInfo(new BusinessLayerException(validity.Errors.Count > 0 ? validity.Errors[0] : string.Empty));
		}

		private Validity SetProposalReleaseStatusOnProposal(Proposal proposal, ProposalStatusFixedEnum proposalStatusFixedEnum)
		{
			Validity validity = new Validity();
			var currentUser = _lbUsersService.GetCurrentLBUser();
			var userIdsOfMyUserTeams = _lbUsersService.GetMembersOfOwnUsergroups(currentUser.UserID);
			InitializeProposalRoleBasedAccessHelper(proposal);

			var usesConcurrentEngineering = UseConcurrentEngineering(proposal);

			if (!ServerValidator.ValidatePrerequisitesSetProposalReleaseStatus(proposal, proposalStatusFixedEnum, currentUser,
				userIdsOfMyUserTeams, usesConcurrentEngineering, out var errorMessage))
			{
				validity.Errors.Add(errorMessage);
				return validity;
			}

			// A null StatusFixed is treated as the enum value 0.
			var currentStatus = (ProposalStatusFixedEnum)(proposal.StatusFixed ?? 0);

			// Script hooks run only on an actual status change; setting the same status skips them
			// but still writes the value and runs the compute event.
			if (currentStatus != proposalStatusFixedEnum)
			{
				//Run the Release state changing process

				var rlsChanging =
					new ReleaseStatusChangingArgs(proposal, proposalStatusFixedEnum, currentStatus);

                var scriptResult = ProgramEventService.ReleaseStatusChanging(rlsChanging, out var returnArgs);

				// Script errors are only logged; they do not stop the status change unless the
				// script also sets CanChange to false.
				if ((scriptResult != null) && scriptResult.HasErrors)
				{
					_logger.Error($"Error executing program event script 'OnReleaseStatusChanging' for proposal {proposal.InternalProposalID}: {scriptResult}");
				}

				if ((returnArgs != null) && (!returnArgs.CanChange))
				{
					// Falls back to a fixed message key when the script rejects without giving a
					// reason.
					validity.Errors.Add(string.IsNullOrWhiteSpace(returnArgs.RejectMessage) ? "ReleaseStatusChangeRejectedByScript" : returnArgs.RejectMessage);
					return validity;
				}
			}

			// custom validations can't fail, only set specific informations to the proposal
			// set the state to the database
			proposal.StatusFixed = (int)proposalStatusFixedEnum;

			//Run the proposal fields compute event
			ProgramEventService.ComputeProposalFields(proposal, Proposal.PropertyNames.StatusFixed, null, out _);

			return validity;
		}
	}
}
