/*
 * Creates new proposals, copies and appendices, force-deletes them again, and maps a proposal's
 * chain of origins to their track numbers. Creation first runs the destination and checkout
 * checks, then a script that may reject or replace the proposal ID, then an optional lock on the
 * source for appendices. Inside a section lock it builds and saves the proposal, copies
 * configuration and complement-table data, runs the initialisation script and saves again.
 * Failures after the first save go through the private ForceDeleteProposal. Only a creation that
 * gets through the second save becomes CurrentProposal, joins LoadedProposals and is announced
 * through the ProposalCreated event.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Constants;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using DTO = ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{

    public partial class ProposalService : Automapper.ServiceWithIdentityCheck.ServiceBase, IProposalService
    {
        /// <summary>
        /// Follows ProposalIDOrigin links backwards, loading each origin by its ProposalID, and
        /// maps each track number to that proposal's internal ID. A missing track number counts as
        /// 0 and is written back onto the proposal object. Example: the last proposal has track 2
        /// and origin "A-1", A-1 has track 1 and origin "A", and A has no track number and an empty
        /// origin; the result is {2: last, 1: A-1, 0: A}.
        /// </summary>
        public Dictionary<Int32, Guid> GetProposalAppendixList(Proposal lastProposal)
        {
            Dictionary<Int32, Guid> dicProposalAppendix = new Dictionary<Int32, Guid>();
            if (!lastProposal.ProposalIDTrackNumber.HasValue)
            {
                lastProposal.ProposalIDTrackNumber = 0;
            }
            dicProposalAppendix.Add((Int32)lastProposal.ProposalIDTrackNumber!, lastProposal.InternalProposalID);
            String lastProposalIdOrigin = lastProposal.ProposalIDOrigin;
            // The loop runs track number plus one times, which caps how many origins are followed:
            // track 2 allows at most three lookups. Once the origin string becomes empty, the
            // remaining iterations do nothing.
            for (Int32 i = lastProposal.ProposalIDTrackNumber!.Value; i >= 0; i--)
            {
                if (!String.IsNullOrEmpty(lastProposalIdOrigin))
                {
                    // If no proposal is found, lastProposalIdOrigin stays as it was, so each
                    // remaining iteration repeats the same lookup.
                    Proposal originProposal = IdentityService.Repository<IProposalsRepository>().LoadByProposalID(lastProposalIdOrigin);
                    if (originProposal != null)
                    {
                        lastProposalIdOrigin = originProposal.ProposalIDOrigin;
                        if (!originProposal.ProposalIDTrackNumber.HasValue)
                        {
                            originProposal.ProposalIDTrackNumber = 0;
                        }
                        if (originProposal.ProposalIDTrackNumber.HasValue)
                        {
                            // Dictionary.Add throws on a duplicate key, so an origin whose track
                            // number is already recorded is skipped and the entry found first is
                            // kept.
                            if (!dicProposalAppendix.ContainsKey(originProposal.ProposalIDTrackNumber!.Value))
                            {
                                dicProposalAppendix.Add((Int32)originProposal.ProposalIDTrackNumber, originProposal.InternalProposalID);
                            }
                        } else
                        {
                            dicProposalAppendix.Add(0, originProposal.InternalProposalID);
                        }
                    }
                }
            }
            return dicProposalAppendix;
        }

        /// <summary>
        /// The arguments are pointed at the current proposal with no project before the program
        /// event runs, so the script runs against the old company IDs. The errorMessage from the
        /// event is passed out but does not stop the assignment below. The role picks which of the
        /// four company slots gets the new ID, and only that company is reloaded. An unknown role
        /// throws after the event has already run.
        /// </summary>
        public void CompanyChangedInProposal(IScriptingService scriptingService, ChangeCompanyArgs changeCompanyArgs, out String errorMessage)
        {
            changeCompanyArgs.Project = null;
            changeCompanyArgs.Proposal = CurrentProposal;

            ProgramEventService.CompanyChanged(CurrentProposal, changeCompanyArgs, out errorMessage);

            switch (changeCompanyArgs.CompanyRole)
            {
                case CompanyRoleEnumClass.Role.Company1:
                    CurrentProposal.Company1ID = changeCompanyArgs.InternalCompanyID;
                    IdentityService.Repository<IProposalsRepository>().LoadCompanies(CurrentProposal, LoadCompaniesSet.Company1ID);
                    break;
                case CompanyRoleEnumClass.Role.Company2:
                    CurrentProposal.Company2ID = changeCompanyArgs.InternalCompanyID;
                    IdentityService.Repository<IProposalsRepository>().LoadCompanies(CurrentProposal, LoadCompaniesSet.Company2ID);
                    break;
                case CompanyRoleEnumClass.Role.Company3:
                    CurrentProposal.Company3ID = changeCompanyArgs.InternalCompanyID;
                    IdentityService.Repository<IProposalsRepository>().LoadCompanies(CurrentProposal, LoadCompaniesSet.Company3ID);
                    break;
                case CompanyRoleEnumClass.Role.Company4:
                    CurrentProposal.Company4ID = changeCompanyArgs.InternalCompanyID;
                    IdentityService.Repository<IProposalsRepository>().LoadCompanies(CurrentProposal, LoadCompaniesSet.Company4ID);
                    break;
                default:
                    throw new ArgumentException($"Unknown Role {changeCompanyArgs.CompanyRole}");
            }
        }

        /// <summary>
        /// Clones CurrentProposal and attaches a configuration built from the given root nodes. The
        /// new configuration is set on the clone only, and nothing is saved here.
        /// </summary>
        public Proposal CreateDummyProposal(List<TreeStructureItem<ConfigurationItem>> rootNodes)
        {
            Proposal newProposal = (Proposal)CurrentProposal.Clone();
            Configuration configuration = ConfigurationService.CreateDummyConfiguration(rootNodes);

            newProposal.Configuration = configuration;

            return newProposal;
        }

        /// <summary>
        /// Passes a null tracked-changes mode, so HasDisableRevisionTracking stays false even for
        /// appendices, because it is only set for the None mode.
        /// </summary>
        public Proposal? CreateNewProposal(
            CreateNewProposalIdArgs createNewProposalIdArgs,
            String newProposalId,
            String proposalIdMainPart,
            String proposalIdAppendixPart,
            Guid userId,
            ClientDetails currentClientDetails,
            out MessageInfo? errorMessageInfo
        )
        {
            return CreateNewProposal(
                createNewProposalIdArgs,
                newProposalId,
                proposalIdMainPart,
                proposalIdAppendixPart,
                userId,
                currentClientDetails,
                null,
                out errorMessageInfo
            );
        }

        /// <summary>
        /// Expected failures return null with errorMessageInfo filled in. A missing main
        /// configuration and a failing ProposalCreated script throw instead. On success
        /// errorMessageInfo is an empty MessageInfo, not null.
        /// </summary>
        private Proposal? CreateNewProposal(
            CreateNewProposalIdArgs createNewProposalIdArgs,
            String newProposalId,
            String proposalIdMainPart,
            String proposalIdAppendixPart,
            Guid userId,
            ClientDetails currentClientDetails,
            NewProposalTrackedChangesMode? trackedChangesMode,
            out MessageInfo? errorMessageInfo
        )
        {
            // The destination-project check runs first. Only for Copy and Appendix modes does the
            // source also have to pass the checkout-status check. Because of short-circuiting,
            // errorMessage holds the text of whichever check failed, and it is used both as text
            // and as term ID.
            if (!ServerValidator.ValidatePrerequisitesNewProposal(
                    createNewProposalIdArgs.DestinationProject.InternalProjectID,
                    out String errorMessage) ||
                (createNewProposalIdArgs.CreationMode != NewProposalCreationMode.New &&
                !CheckUseProposalBasedOnCheckoutStatus(createNewProposalIdArgs.SourceProposal, out errorMessage)))
            {
                errorMessageInfo = new MessageInfo()
                {
                    MessageText = errorMessage,
                    TermId = errorMessage,
                    SubsitutionFields = Array.Empty<object>()
                };
                return null;
            }

            ValidateNewProposalIdResult? validateNewProposalIdResult;
            // HasErrors means the script itself failed, which gives the generic message. Otherwise
            // the script's verdict is checked below.
            if (ProgramEventService.ValidateNewProposalId(new ValidateNewProposalIdArgs()
            {
                CreationMode = createNewProposalIdArgs.CreationMode,
                ProposalID = newProposalId,
                SourceProposal = createNewProposalIdArgs.SourceProposal,
                DestinationProject = createNewProposalIdArgs.DestinationProject
            },
            out validateNewProposalIdResult).HasErrors)
            {
                errorMessageInfo = new MessageInfo()
                {
                    MessageText = "Error executing program event script 'OnValidateNewProposalId'."
                };
                return null;
            }

            if (!validateNewProposalIdResult!.IsValid)
            {
                errorMessageInfo = new MessageInfo()
                {
                    MessageText = validateNewProposalIdResult.ErrorMessage!
                };
                return null;
            }
            // The ID is replaced only when the script returns a non-empty, different ID. For
            // example, "P-100" requested and "P-101" returned saves the proposal as P-101.
            // proposalIdMainPart and proposalIdAppendixPart are still stored exactly as passed in.
            if (validateNewProposalIdResult!.IsValid &&
                !validateNewProposalIdResult.NewProposalId.IsNullOrEmpty() &&
                newProposalId != validateNewProposalIdResult.NewProposalId)
            {
                newProposalId = validateNewProposalIdResult.NewProposalId;
            }

            ILeegooBuilderProvider provider = (ILeegooBuilderProvider)DataRepository.Provider;
            String localizedExceptionMessage;

            // For an appendix, a short lock is set on the source. If a different, non-empty user
            // already holds it, creation stops with a term that carries that user's login name.
            if (createNewProposalIdArgs.CreationMode == NewProposalCreationMode.Appendix)
            {
                SetLockOnProposal(_lbUsersService, createNewProposalIdArgs.SourceProposal.InternalProposalID, LockingMode.Short, currentClientDetails, out Guid? userIdWhichAlreadyHasLock);
                if (userIdWhichAlreadyHasLock.HasValue && !userIdWhichAlreadyHasLock.Equals(Guid.Empty) && !userIdWhichAlreadyHasLock.Equals(_lbUsersService.GetCurrentLBUser()!.UserID))
                {
                    String lockUserName = _lbUsersService.GetLBUserForUserID(userIdWhichAlreadyHasLock.Value, false).LoginName ?? String.Empty;
                    errorMessageInfo = new MessageInfo()
                    {
                        TermId = "ProposalIsLockedBySpecifiedUser",
                        SubsitutionFields = new object[] { lockUserName }
                    };
                    return null;
                }
            }

            String culture = IdentityService.LoginLanguage;
            // New mode needs at least one main-configuration kit header in the login language.
            // Otherwise it throws with the term ID as its message rather than returning
            // errorMessageInfo.
            if (createNewProposalIdArgs.CreationMode == NewProposalCreationMode.New &&
                constructionKitService.LoadKitHeadersByType(culture, MasterStructureType.MainConfiguration).Count == 0)
            {
                localizedExceptionMessage = "UnableToCreateProposalDueMissingMainConfiguration";
                throw new Exception(localizedExceptionMessage);
            }

            errorMessageInfo = new MessageInfo();
            // The GUID is fetched before the section lock because the lock is keyed by it.
            Guid newProposalGuid = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            Proposal? newProposal = null;
            CoreErrorInfo? errorInfo = null;
            ProposalCreatedArgs proposalCreatedArgs;
            ScriptExecuteResult scriptExecuteResult;

            // The dynamic structure section is locked under the new proposal's key before anything
            // is written. Every path out of the try block unlocks it again, including the early
            // returns inside it.
            DACService.LockSection(IdentityService, LockSectionType.DynamicStructureCreation, newProposalGuid, userId.ToString(), IdentityService.LoginUserID ?? Guid.Empty, true);

            try
            {
                // Copy and Appendix start from a Clone(true) of the source, or from a blank
                // proposal if no source was given. New always starts blank.
                newProposal = createNewProposalIdArgs.CreationMode != NewProposalCreationMode.New && createNewProposalIdArgs.SourceProposal != null
                    ? (Proposal)createNewProposalIdArgs.SourceProposal!.Clone(true)
                    : new Proposal();

                newProposal.InternalProposalID = newProposalGuid;
                newProposal.ProposalID = newProposalId;
                // CreateDate is reset only for copies and appendices, while CreationDate is always
                // set. ProposalIDOrigin is the link GetProposalAppendixList follows back.
                if (createNewProposalIdArgs.CreationMode != NewProposalCreationMode.New)
                {
                    newProposal.ProposalIDOrigin = createNewProposalIdArgs.SourceProposal?.ProposalID;
                    newProposal.CreateDate = DateTime.UtcNow;
                }

                newProposal.HasDisableRevisionTracking = createNewProposalIdArgs.CreationMode == NewProposalCreationMode.Appendix && trackedChangesMode == NewProposalTrackedChangesMode.None;
                newProposal.InternalProjectID = createNewProposalIdArgs.DestinationProject.InternalProjectID;
                newProposal.Project = createNewProposalIdArgs.DestinationProject;
                newProposal.CreationDate = DateTime.UtcNow;
                newProposal.Creator = userId;
                newProposal.ProposalIDMainNumber = proposalIdMainPart;
                newProposal.ProposalIDIndexNumber = proposalIdAppendixPart;
                newProposal.ReferenceDate = DateTime.UtcNow;
                // A cloned proposal still starts unreleased, with no release date and no user-type
                // view restriction, whatever the source's state.
                newProposal.StatusFixed = (Int32)StatusFixed.UnReleased;
                newProposal.ReleaseDate = null;
                newProposal.ViewOnlyByUserType = ProposalViewOnlyByUserType.Off;

                TraceLogHelper.Log("CreateProposal: InitializeProposal");

                InitializeProposal(userId, newProposal, createNewProposalIdArgs.CreationMode);

                // Task.Wait blocks until the source is saved and rethrows any failure as an
                // AggregateException, which lands in the catch below.
                if (createNewProposalIdArgs.CreationMode == NewProposalCreationMode.Appendix &&
                    createNewProposalIdArgs.SourceProposal != null &&
                    createNewProposalIdArgs.SourceProposal.StatusGK != 1)
                {
                    // The source proposal is marked with StatusGK 1, saved and locked again on a
                    // background task, and the creation waits for it to finish before going on.
                    Task.Factory.StartNew(delegate
                    {
                        createNewProposalIdArgs.SourceProposal.StatusGK = 1;
                        Save(createNewProposalIdArgs.SourceProposal);

                        SetLockOnProposal(_lbUsersService, createNewProposalIdArgs.SourceProposal.InternalProposalID, LockingMode.Short, currentClientDetails, out Guid? userIdAlreadyHasLock);
                    }).Wait();
                }

                // This is set after the source handling, so the new proposal is InProgress
                // whatever StatusGK the clone carried.
                newProposal.StatusGK = (int)StatusGKValues.InProgress;

                // When travel mode is in use, the new proposal is locked to the creating user.
                TravelModeService.IsTravelModeInUse(provider, out Boolean isTravelModeInUse);
                if (isTravelModeInUse)
                {
                    newProposal.TravelModeLockID = userId;
                    newProposal.TravelModeLockState = TravelModeLockState.Lock;
                }

                // Cleared so a clone does not carry over the source's external ID.
                newProposal.ExternalId = null;

                TraceLogHelper.Log("CreateProposal: SaveProposal");

                // First save. On error, the proposal has not been persisted, so it is not
                // force-deleted, and the return below still passes through finally, which releases
                // the section lock.
                errorInfo = ExecuteSaveProposal(newProposal);

                if (errorInfo != null)
                {
                    String userName = String.Empty;
                    // A save error counts as a duplicate ID only if a proposal with that
                    // ProposalID exists and has a creator. Otherwise the save message is reported
                    // as a creation error.
                    Proposal? existingProposal = IdentityService.Repository<IProposalsRepository>().LoadByProposalID(newProposalId);
                    if (existingProposal != null && existingProposal.Creator.HasValue)
                    {
                        LBUser? user = _lbUsersService.GetLBUserForUserID(existingProposal.Creator.Value, false);
                        if (user != null)
                        {
                            // The creator's display name is first name plus last name when a
                            // person is attached, else the login name. If the user is not found,
                            // the name stays empty but the duplicate term is still used.
                            userName = user.Person != null
                                ? user.Person.FirstName + " " + user.Person.Name
                                : user.LoginName;
                        }
                        errorMessageInfo.TermId = "ProposalIdAlreadyExists";
                        errorMessageInfo.SubsitutionFields = new object[] { newProposalId, userName };
                    } else
                    {
                        // Fehler bei der Erstellung des Angebots.
                        errorMessageInfo.TermId = "CreateNewProposalException";
                        errorMessageInfo.SubsitutionFields = new object[] { errorInfo.Message };
                    }
                    return null;
                }

                Dictionary<Guid, Guid>? copiedInternalConfigurationItemIDs = null;

                // The new proposal is already saved at this point. A failed configuration copy
                // deletes it again and reports the term chosen by CopyProposalData. On success,
                // the result maps source item IDs to copied item IDs, which the bulk complement
                // copy below uses.
                if (createNewProposalIdArgs.CreationMode != NewProposalCreationMode.New)
                {
                    CopyProposalData copyProposalData = new CopyProposalData(createNewProposalIdArgs.SourceProposal!, newProposal);
                    TraceLogHelper.Log("CreateProposal: CopyConfigurationData");
                    Result<Dictionary<Guid, Guid>> copyResult = copyProposalData.CopyConfigurationData(IdentityService, userId, _dynamicEntitiesService);
                    if (!copyResult.Successful)
                    {
                        errorMessageInfo = new MessageInfo()
                        {
                            TermId = copyProposalData.ErrorTermID,
                            SubsitutionFields = Array.Empty<object>()
                        };
                        ForceDeleteProposal(newProposal);
                        return null;
                    }
                    copiedInternalConfigurationItemIDs = copyResult.Value;

                    GetProposal(createNewProposalIdArgs.SourceProposal.InternalProposalID, true);
                    newProposal.ProposalCustomDefinitionValues = null;
                }

                // Copy and Appendix call different complement-table methods. New calls neither.
                if (createNewProposalIdArgs.CreationMode == NewProposalCreationMode.Copy)
                {
                    complementTableService.CopyProposal(createNewProposalIdArgs.SourceProposal!, newProposal);
                }
                if (createNewProposalIdArgs.CreationMode == NewProposalCreationMode.Appendix)
                {
                    complementTableService.CreateAppendix(createNewProposalIdArgs.SourceProposal!, newProposal);
                }

                //CopyProposalData-Klasse liefert an dieser Stelle keine Ergebnisse, um diese zu erhalten, wird hier die Konfiguration geladen.
                TraceLogHelper.Log("CreateProposal: LoadConfiguration");
                IConfigurationRepository configurationRepository = IdentityService.Repository<IConfigurationRepository>();
                Configuration configuration = configurationRepository.LoadConfiguration(newProposal.InternalProposalID);
                newProposal.BeginUpdate();
                //Aktuelle Konfiguration im Angebot setzen um die komplette tiefer liegende Struktur zu erhalten.
                newProposal.Configuration = configuration;
                newProposal.EndUpdate();

                // Item-level complement data is copied only for copies and appendices, and only
                // when such tables exist. The bulk path uses the ID map from the configuration
                // copy. The other path matches each new item to the source item at the same
                // AbsoluteIndex in the source's flattened list, skips items with a negative index,
                // and runs the collected statements once at the end.
                if (createNewProposalIdArgs.CreationMode != NewProposalCreationMode.New && complementTableService.HasComplementTablesToConfigurationItem())
                {
                    if (complementTableService.CanUseBulkCopy(TypeOfCollectedStatements.TransferTables))
                    {
                        if (createNewProposalIdArgs.SourceProposal != null)
                        {
                            complementTableService.CopyConfigurationData(createNewProposalIdArgs.SourceProposal.InternalProposalID, copiedInternalConfigurationItemIDs!);
                        }
                    } else
                    {
                        // The source configuration is loaded on demand so the index lookup has
                        // items to match against.
                        if (createNewProposalIdArgs.SourceProposal!.Configuration == null)
                        {
                            createNewProposalIdArgs.SourceProposal.Configuration = configurationRepository.LoadConfiguration(createNewProposalIdArgs.SourceProposal.InternalProposalID);
                        }
                        IList<ConfigurationItem> sourceItems = createNewProposalIdArgs.SourceProposal.Configuration!.ToList();
                        foreach (ConfigurationItem configurationItem in newProposal.Configuration!.ToList())
                        {
                            if (configurationItem.AbsoluteIndex >= 0)
                            {
                                ConfigurationItem sourceConfigurationItem = sourceItems[configurationItem.AbsoluteIndex];
                                complementTableService.CopyConfigurationItem(sourceConfigurationItem, configurationItem);
                            }
                        }
                        complementTableService?.ExecuteCollectedSqlStatements(TypeOfCollectedStatements.TransferTables);
                    }
                }

                // Nach dem Kopieren der Ergebnispositionen, die Konfiguration des SourceProposals (Kopierquelle) neu aus der DB laden, sodass sie unverändert (ungeänderte Lizenzen etc.) wiederhergestellt wird.
                if (createNewProposalIdArgs.CreationMode != NewProposalCreationMode.New)
                {
                    TraceLogHelper.Log("CreateProposal: LoadConfiguration (2)");
                    createNewProposalIdArgs.SourceProposal.Configuration = configurationRepository.LoadConfiguration(createNewProposalIdArgs.SourceProposal.InternalProposalID);
                }

                ConfigurationService.LoadConfiguratorHeaders(newProposal.Configuration!);
                ConfigurationService.LoadConfiguratorHeaders(createNewProposalIdArgs.SourceProposal?.Configuration);
                TraceLogHelper.Log("CreateProposal: ProgramEventService.InitializeNewProposal");
                // The initialisation script runs after both configurations have their configurator
                // headers. An exception it reports returns null with the exception's message.
                scriptExecuteResult = ProgramEventService.InitializeNewProposal(createNewProposalIdArgs.CreationMode, createNewProposalIdArgs.SourceProposal, newProposal, CreateNewProposalExceptionDelegate);
                if (scriptExecuteResult.Exception != null)
                {
                    errorMessageInfo = new MessageInfo()
                    {
                        TermId = "CreateNewProposalException",
                        SubsitutionFields = new object[] { scriptExecuteResult.Exception.Message }
                    };
                    return null;
                }
                if (createNewProposalIdArgs.CreationMode != NewProposalCreationMode.New)
                {
                    foreach (ConfigurationItem configurationItem in newProposal.Configuration!.ToList())
                    {
                        configurationItem.EditStateWasReleased = false;      // alle Konstruktionen die jetzt verändert werden sind neu
                    }
                }

                TraceLogHelper.Log("CreateProposal: SaveProposal (2)");
                // Second save. Its error is checked after the finally block, so the section lock
                // is already released when the proposal is deleted.
                errorInfo = ExecuteSaveProposal(newProposal);

                TraceLogHelper.Log("CreateProposal: Finished");
            }
            catch (Exception)
            {
                // Any exception after this point removes the partly created proposal, then rethrows;
                // the finally block releases the section lock. The proposal may already have been
                // saved once, so the delete has to run before the exception leaves.
                ForceDeleteProposal(newProposal!);
                throw;
            }
            finally
            {
                // Releases the lock taken before the try with the same GUID and user pair, on
                // success, early return or exception.
                DACService.UnlockSection(IdentityService, LockSectionType.DynamicStructureCreation, newProposalGuid, IdentityService.LoginUserID ?? Guid.Empty, userId.ToString());
            }

            // A failed second save deletes the proposal and returns null with the save error, and
            // the proposal is neither registered as current nor announced to scripts.
            if (errorInfo != null)
            {
                ForceDeleteProposal(newProposal);
                errorMessageInfo = new MessageInfo()
                {
                    TermId = "CreateNewProposalException",
                    SubsitutionFields = new object[] { errorInfo.Message }
                };
                return null;
            }

            // LoadedProposals is created on first use before the new proposal is added.
            CurrentProposal = newProposal;
            LoadedProposals ??= new DataAccess.Core.Proposals.Proposals();
            LoadedProposals.Add(newProposal);

            proposalCreatedArgs = new ProposalCreatedArgs(newProposal, createNewProposalIdArgs.CreationMode, createNewProposalIdArgs.SourceProposal);

            // The ProposalCreated script runs after registration. If it has errors, the exception
            // is thrown while the proposal stays saved, current and in LoadedProposals.
            scriptExecuteResult = _programEventService.ProposalCreated(proposalCreatedArgs, out var proposalCreatedReturnArgs);
            if (scriptExecuteResult.HasErrors)
            {
                throw new Exception(scriptExecuteResult.MessageAsString!);
            }

            return newProposal;
        }

        /// <summary>
        /// Loads by primary key. An ID with no proposal does nothing.
        /// </summary>
        public void ForceDeleteProposal(Guid internalProposalId)
        {
            Proposal proposal = IdentityService.Repository<IProposalsRepository>().LoadByPrimaryKey(internalProposalId);
            if (proposal != null)
            {
                ForceDeleteProposal(proposal);
            }
        }

        /// <summary>
        /// Removes complement-table data and the configuration protocol first, then marks the
        /// proposal deleted and saves it, which performs the delete. Errors from that save are not
        /// returned to the caller.
        /// </summary>
        private void ForceDeleteProposal(Proposal proposal)
        {
            complementTableService.DeleteProposal(this, proposal);

            complementTableService.DeleteProposal(this, proposal);

            // ConfigurationProtocol
            _configurationProtocolService.DeleteProtocolForProposal(proposal);

            // Proposal
            proposal.MarkAsDeleted();            // Proposal löschen
            ExecuteSaveProposal(proposal);
        }
    }
}
