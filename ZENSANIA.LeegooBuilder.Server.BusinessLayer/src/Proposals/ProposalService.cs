/*
 * Serves proposals to callers: it loads single proposals and filtered lists, builds the overview
 * index with master-proposal grouping and totals, creates new proposals from their project, saves
 * edits after checksum checks, keeps per-proposal user role rows and clears in-memory proposal
 * caches. Each synchronous method blocks on its async counterpart through SynchronousAsyncRunner.
 * Each method here that opens a database context creates its own from _dbFactory and disposes it
 * before returning, so no context is shared between calls. Creating and saving a proposal push the
 * written row into the full-text search manager only after the database commit succeeds. Most
 * async methods catch exceptions, log them and return an Error result instead of throwing.
 */
using Autofac;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Global;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals.SyncFusionIndexAdapter;
using ZENSANIA.LeegooBuilder.Server.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses.Contracts;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.ComplementTables;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Global;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals.SyncFusionIndexAdapter;
using ZENSANIA.LeegooBuilder.Server.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZENSANIA.BasicHelpers;
using MessagePack;
using Proposal = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
    public partial class ProposalService : Automapper.ServiceWithIdentityCheck.ServiceBase, IProposalService
    {
        private const string CustomDefinitionBreadCrumb = "Proposal.CustomDefinition.";
        private const string CustomDefinitionFieldName = "CustomDefinition.";
        private const string CustomValueBreadCrumb = "Proposal.CustomValue.";
        private const string ComponentFilterPrefix = "Component.";
        private const string ShowMaximumVersionOfProposalOnlyName = "ShowMaximumVersionOfProposalOnly";
        private const int DefaultMaxPrefetchedComponentFilterProposalIds = 10000;
        /// <summary>
        /// Numeric codes written into every new proposal by CreateNewProposalAsync: the edit
        /// status, the proposal type, and the two validity states chosen by comparing the
        /// valid-until date with today.
        /// </summary>
        private const int ProposalEditStatusInWork = 1;
        private const int ProposalTypeOrder = 1;
        private const int ProposalValidityStatusInValid = 1;
        private const int ProposalValidityStatusValid = 2;

        /// <summary>
        /// Autofac container used to resolve services on demand inside methods, such as the many
        /// services handed to the index adapter and the currency and configuration services used
        /// during creation.
        /// </summary>
        private readonly IComponentContext _componentContext;
        private readonly IConfigurationProtocolService _configurationProtocolService;
        private readonly ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IClientCommunicationService _client;
        private readonly IDynamicEntitiesService _dynamicEntitiesService;
        private readonly ICurrencyService _currencyService;
        private readonly ISysSettingsService _sysSettingsService;
        private readonly ISysProfileService _sysProfileService;
        private readonly IComplementTableService complementTableService;
        private readonly IConfigurationService configurationService;
        private readonly IConstructionKitService constructionKitService;
        private readonly ICustomDefinitionsService customDefinitionsService;
        private readonly ILocalAttributesService localAttributesService;
        private readonly IProposalChangesCollector proposalChangesCollector;
        private readonly IServerValidator serverValidator;
        private readonly ILBUsersService _lbUsersService;
        private readonly ICachingService _cachingService;
        /// <summary>
        /// Creates a fresh EF Core context on each call; every method here disposes the context it
        /// created before returning.
        /// </summary>
        private readonly LeegooContextFactory _dbFactory;
        /// <summary>
        /// Kept in step with the database: CreateNewProposalAsync adds the new row and
        /// SaveProposalAsync upserts the saved row, each right after SaveChangesAsync succeeds.
        /// </summary>
        private readonly FullTextSearchManager _fullTextSearchManager;
        /// <summary>
        /// Records timing markers around index building and list loading.
        /// </summary>
        private readonly ILogwatchService _logwatch;
        private IProgramEventService _programEventService;
        private IFavoritesService _favoritesService;
        private ICalculationDataService _calculationDataService;
        private IDocumentGeneratorService _documentGeneratorService;
        private ITravelModeService _travelModeService;
        private ISystemViewsService _systemViewsService;
        private IProjectService _projectService;
        /// <summary>
        /// Stamps a checksum onto each new ProposalUserAccess row before it is inserted.
        /// </summary>
        private readonly ChecksumValidator _checksumValidator;
        private readonly global::NLog.Logger _logger;
        private readonly RolePermissionLoader _rolePermissionLoader;

        /// <summary>
        /// Blocking wrapper that runs the async version to completion through
        /// SynchronousAsyncRunner and returns its result; the other synchronous methods in this
        /// class follow the same pattern.
        /// </summary>
        public Result DeleteProposalUserRoleAssignment(UserRoleAssignment userRoleAssignment)
        {
            return SynchronousAsyncRunner.Run(() => DeleteProposalUserRoleAssignmentAsync(userRoleAssignment));
        }

        public async Task<Result> DeleteProposalUserRoleAssignmentAsync(UserRoleAssignment userRoleAssignment)
        {
            try
            {
                await using var db = _dbFactory.Create();
                // A row is matched on the full triple of role, proposal id and user id; if several
                // rows match, only the first one found is removed.
                var data = await db.ProposalUserAccess.FirstOrDefaultAsync(x => x.UserAccessRole == userRoleAssignment.UserAccessRole && x.InternalProposalID == userRoleAssignment.ReferenceID && x.UserID == userRoleAssignment.UserID);
                // A missing row still counts as success, so repeating the same delete is harmless.
                if (data == null)
                {
                    return new Ok();
                }
                db.ProposalUserAccess.Remove(data);
                await db.SaveChangesAsync();
                return new Ok();
            }
            catch (Exception e)
            {
                // Failures are logged and handed back as an Error result rather than rethrown.
                _logger.Error(e);
                return new Error(e);
            }
        }

        public Result<Proposal> GetProposal(GetProposalArgs parameter)
        {
            return SynchronousAsyncRunner.Run(() => GetProposalAsync(parameter));
        }

        public async Task<Result<Proposal>> GetProposalAsync(GetProposalArgs parameter)
        {

            // Reuses the list query with a single-id filter: the internal GUID, the textual
            // proposal id, or both become one-element lists, and an id that is not given stays
            // null so it adds no filter.
            var args = new GetProposalListArgs()
            {
                LoadingFlags = parameter.LoadingFlags,
                ExplicitIds = parameter.InternalProposalID == null ? null : [parameter.InternalProposalID.Value],
                ExplicitProposalIds = string.IsNullOrEmpty(parameter.ProposalId) ? null : [parameter.ProposalId],
            };
            var result = await GetProposalListAsync(args);
            if (!result.Successful)
            {
                return new Error<Proposal>(result);
            }
            // Only the first match is returned; an empty list becomes an Error result rather than
            // a null value.
            var proposal = result.Value.Value.FirstOrDefault();
            if (proposal == null)
            {
                return new Error<Proposal>($"Proposal with ID {parameter.InternalProposalID} not found");
            }
            return new Ok<Proposal>(proposal);
        }

        public async Task<Result<GetProposalIndexReturnArgs>> GetProposalIndexAsync(GetProposalIndexArgs args)
        {
            // Resets the static load counter on the data-access Proposals class before this index
            // run starts.
            ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposals.LoadCount = 0;
            // A missing filter is replaced by an empty one so later reads such as
            // IncludeMasterProject never meet null; this changes the caller's args object.
            if (args.FilterCriteria == null)
            {
                args.FilterCriteria = new Common.CommonTypes.Helpers.FilterControlItemValues();
            }
            _logwatch.Watch("Start ProposalService.GetProposalIndex");
            _logwatch.Watch("Start ProposalIndexAdapter.CreateAdapter from ProposalService.GetProposalIndex");
            // The adapter receives every dependency freshly resolved from the container on each
            // call, including IProposalService itself, plus the caller's parameter; if it cannot
            // be created, the method ends with the adapter's error.
            var createAdapterResult = await ProposalIndexAdapter.CreateAdapterAsync(
                _componentContext.Resolve<IConfigurationService>(),
                _componentContext.Resolve<IProductService>(),
                _componentContext.Resolve<IConstructionKitService>(),
                _componentContext.Resolve<IComplementTableService>(),
                _componentContext.Resolve<IClassificationService>(),
                _componentContext.Resolve<IProjectService>(),
                _componentContext.Resolve<IProposalService>(),
                _componentContext.Resolve<ICurrencyService>(),
                _componentContext.Resolve<ILocalAttributesService>(),
                _componentContext.Resolve<ICustomDefinitionsService>(),
                _componentContext.Resolve<IUserExportSettingsService>(),
                _componentContext.Resolve<IClientCommunicationService>(),
                _componentContext.Resolve<IDynamicEntitiesService>(),
                _componentContext.Resolve<ILeaveListService>(),
                _componentContext.Resolve<ISalesMarketingProgramService>(),
                _componentContext.Resolve<ISysProfileService>(),
                _componentContext.Resolve<ILBUsersService>(),
                _componentContext.Resolve<CrmGateway.CrmGatewayService>(),
                parameter: args.Parameter
                );
            if (!createAdapterResult.Successful)
            {
                _logwatch.Watch("End ProposalIndexAdapter.CreateAdapter with Error from ProposalService.GetProposalIndex");
                return new Error<GetProposalIndexReturnArgs>(createAdapterResult);
            }
            var adapter = createAdapterResult.Value;
            _logwatch.Watch("End ProposalIndexAdapter.CreateAdapter from ProposalService.GetProposalIndex");

            // First pass: the ids of ordinary proposals are run through the shared index query
            // with the master flag set to false.
            var normalProposalsIdsResult = await GetNormalProposalsIds(args);
            if (!normalProposalsIdsResult.Successful)
            {
                return new Error<GetProposalIndexReturnArgs>(normalProposalsIdsResult);
            }
            var normalProposalsIds = normalProposalsIdsResult.Value;
            var applyQueryResultResult = await GetProposalIndexInternalAsync(args, adapter, normalProposalsIds, false);
            if (!applyQueryResultResult.Successful)
            {
                return new Error<GetProposalIndexReturnArgs>(applyQueryResultResult);
            }

            var applyQueryResult = applyQueryResultResult.Value;

            // Collects the distinct master proposal numbers that ordinary proposals refer to, then
            // keeps the index rows whose key is one of them and takes their values as proposal
            // numbers. Keys are wrapped in MasterProposalNumber objects so the set lookup uses
            // that type's equality.
            var masterProposalNumbers = normalProposalsIds.Where(x => x.MasterProposalNumber != null).Select(x => x.MasterProposalNumber).ToHashSet();
            var masterProposalProposalNumbers = applyQueryResult.Value.Where(x =>
                x.Key != null && masterProposalNumbers.Contains(new Common.DataTransferObjects.ComplementTables.MasterProposalNumber {Value = x.Key})).Select(x => x.Value!).ToHashSet();
            // Unless IncludeMasterProject is explicitly true (null counts as false), proposals
            // that have a master and whose number is in that set are removed. This runs after the
            // index rows were built, so it changes only the id set passed to the totals. Example:
            // a row keyed M with value P1 removes proposal P1 if it belongs to a master.
            if (args.FilterCriteria.IncludeMasterProject != true)
            {
                normalProposalsIds.RemoveWhere(x => x.MasterProposalNumber != null && masterProposalProposalNumbers.Contains(x.ProposalNumber));
            }

            // Second pass: the master proposal ids go through the same index query with the master
            // flag set to true.
            var masterProposalsIdsResult = await GetMasterProposalsIds(args);
            if (!masterProposalsIdsResult.Successful)
            {
                return new Error<GetProposalIndexReturnArgs>(masterProposalsIdsResult);
            }

            var masterProposalsIds = masterProposalsIdsResult.Value;
            var masterProposalApplyQueryResultResult = await GetProposalIndexInternalAsync(args, adapter, masterProposalsIds, true);
            if (!masterProposalApplyQueryResultResult.Successful)
            {
                return new Error<GetProposalIndexReturnArgs>(masterProposalApplyQueryResultResult);
            }

            var masterProposalApplyQueryResult = masterProposalApplyQueryResultResult.Value;
            // Each master result copies its value into the adapter's matching master index entry
            // as LookupValue. Matching uses CompareTo returning zero and the first match wins;
            // keys without a matching entry are skipped.
            foreach (var kv in masterProposalApplyQueryResult.Value)
            {
                var item = new MasterProposalNumber() {Value = kv.Key};
                var indexMasterProposal = adapter.SyncFusionIndexData.Master.FirstOrDefault(x => x.Value.Value.MasterProposalNumber.CompareTo(item) == 0);
                if (indexMasterProposal == null)
                {
                    continue;
                }
                indexMasterProposal.Value.LookupValue = kv.Value;
            }
            // Totals are computed from the first query's QueryInfo and the pruned set of ordinary
            // ids. The returned index rows come unchanged from the first query, and the selected
            // proposal id is passed back to the caller.
            var totals = GetProposalClusterTotals(applyQueryResult.QueryInfo, adapter, normalProposalsIds, args.FilterCriteria);
            var ret = new GetProposalIndexReturnArgs
            {
                IndexData = new JsonArrayWrapper<ProposalsIndexData>([..applyQueryResult.Value]),
                CurrentProposal = args.SelectedInOverviewInternalProposalId,
                Totals = totals,
            };
            return new Ok<GetProposalIndexReturnArgs>(ret);
        }

        public Result<ApplyQueryResult<List<Proposal>>> GetProposalList(GetProposalListArgs parameter)
        {
            return SynchronousAsyncRunner.Run(() => GetProposalListAsync(parameter));
        }

        public async Task<Result<ApplyQueryResult<List<Proposal>>>> GetProposalListAsync(GetProposalListArgs parameter)
        {
            _logwatch.Watch("Start ProposalService.GetProposalList");

            await using var db = _dbFactory.Create();

            // Aggregate queries are rejected by throwing, not by returning an Error result, so
            // callers must expect the exception; the context opened above is still disposed by
            // await using.
            if (parameter.DynamicQuery is { QuerySettings.Aggregates.Count: > 0 })
            {
                throw new ArgumentException("Proposal aggregates are not supported. Use GetProposalIndexAsync instead.");
            }

            var queryable = CreateProposalQueryable(db, parameter);

            // ApplyQueryAsync runs the caller's dynamic query against the built queryable and
            // returns the entities together with QueryInfo.
            var applyQueryResult = await processingProposals.ApplyQueryAsync(queryable, parameter.DynamicQuery);

            // Each loaded proposal is post-processed in turn with the requested culture, one await
            // at a time, while the context is still open.
            foreach (var proposal in applyQueryResult.Value)
            {
                await processingProposals.ProcessProposal(proposal, parameter.TranslationCulture);
            }

            var result = new Ok<ApplyQueryResult<List<Proposal>>>(applyQueryResult);
            _logwatch.Watch("End ProposalService.GetProposalList");

            return result;

        }

        public async Task<Result<ApplyQueryResult<List<Tuple<string, int>>>>> GetUniqueValuesAsync(GetProposalUniqueValuesArgs args)
        {
            // Builds a list query that selects only the requested property, deduplicates on it and
            // returns at most 100 rows.
            var getProposalListArgs = new GetProposalListArgs()
            {
                FilterCriteria = args.FilterCriteria,
                ProjectId = args.ProjectId,
                LoadingFlags = ProposalLoadingFlags.All,
                QuerySettings = new QuerySettings
                {
                    PropertySelection = new PropertySelection
                    {
                        Properties = [args.PropertyName],
                    },
                    DistinctBy = args.PropertyName,
                    Take = 100,
                },
            };

            var result = await GetProposalListAsync(getProposalListArgs);
            var resultList = new List<Tuple<string, int>>();
            // Reads the property from each returned proposal by path. Items whose path cannot be
            // resolved are skipped, a null value becomes an empty string, and every pair carries a
            // count of 1 because nothing is tallied. If the list call yields no value, the method
            // still returns Ok with an empty list and a null QueryInfo.
            result.Value?.Value?.ForEach(item =>
            {
                if (SimplePath.TryGet(item, args.PropertyName, out var itemValue))
                {
                    string value = itemValue?.ToString() ?? string.Empty;
                    resultList.Add(new Tuple<string, int>(value, 1));
                }
            });
            return new Ok<ApplyQueryResult<List<Tuple<string, int>>>>(new ApplyQueryResult<List<Tuple<string, int>>>
            {
                QueryInfo = result.Value?.QueryInfo,
                Value = resultList,
            });
        }

        public Result<IProposal> CreateNewProposal(CreateNewProposalArgs args)
        {
            return SynchronousAsyncRunner.Run(() => CreateNewProposalAsync(args));
        }
        public async Task<Result<IProposal>> CreateNewProposalAsync(CreateNewProposalArgs args)
        {
            try
            {
                using var db = _dbFactory.Create();

                // Reads only the version column of the target project. When the project exists,
                // its version is raised and written back with a raw UPDATE. Example: a stored
                // version of 4 is loaded, raised to 5, and 5 is sent as @ParameterInt.
                var projectVersion = db.Projects.Where(x => x.InternalProjectID == args.ProjectInternalId).Select(x => x.ProjectVersion).FirstOrDefault();
                if (projectVersion != null)
                {
                    projectVersion++;
                    var sqlParameters = new List<SqlParameter>
                    {
                        new SqlParameter()
                        {
                            DbType = DbType.Int32,
                            ParameterName = "@ParameterInt",
                            Value = projectVersion++,
                        },
                        new SqlParameter()
                        {
                            ParameterName = "@InternalProjectID",
                            Value = (object?)args.ProjectInternalId ?? DBNull.Value,
                        }
                    };

                    // FromSqlRaw builds a query and Load forces it to run, so the UPDATE executes
                    // at once, ahead of and separately from the SaveChangesAsync further down.
                    db.QueryObjectInsertData.FromSqlRaw("UPDATE TBL_SYSADMIN_PROJECT SET ProjectVersion = @ParameterInt WHERE InternalProjectID = @InternalProjectID ", sqlParameters.ToArray()).Load();
                }

                // The project is loaded after the version update, so this copy already carries the
                // new version that the sales program lookup below filters on.
                var contextProject = await db.Projects.FirstOrDefaultAsync(x => x.InternalProjectID == args.ProjectInternalId);

                // The new row starts with a fresh GUID and copies partner, currency, tax-ID and
                // validity fields from the project, while the caller's args supply names, dates,
                // numbers and tender data.
                var newProposal = new ProposalListView();
                newProposal.InternalProposalID = GuidExtensions.New();
                newProposal.SalesMarketingProgram = contextProject?.SalesMarketingProgram;
                newProposal.OfferCurrency = contextProject?.Currency;
                newProposal.ExternalProjectNumber = contextProject?.ExternalProjectNumber;
                newProposal.ForeignCompany = contextProject?.ForeignCompany;
                newProposal.ForeignCompanyIdentificationNumber = contextProject?.ForeignCompanyIdentificationNumber;
                newProposal.ProjectDescription = contextProject?.ProjectDescription;
                newProposal.ProjectIdentificationNumber = contextProject?.ProjectNumber;
                newProposal.ForeignCompaniesContractPartner = contextProject?.ForeignCompaniesContact;
                // Takes the sales program id from the project row that has the same number and
                // version as the loaded project.
                newProposal.SalesMarketingProgramInternalID = db.Projects.Where(x => x.ProjectNumber == contextProject.ProjectNumber && x.ProjectVersion == contextProject.ProjectVersion).Select(x => x.SalesMarketingProgramInternalID).FirstOrDefault();

                newProposal.DealerIdentificationNumber = contextProject?.Dealer;
                // Postal codes for the dealer, consultant and end user come from separate
                // no-tracking lookups keyed by the project's foreign-company ids; a missing entry
                // leaves the code null.
                var postCode = db.ForeignCompanyOnlyPostalData.AsNoTracking().Where(x => x.InternalForeignCompanyID == contextProject.Dealer).Select(x => x.PostalCode).FirstOrDefault();
                newProposal.DealerPostalCode = postCode;
                
                newProposal.DealerDescription = contextProject.DealerDescription;
                newProposal.DealerContractPartner = contextProject.DealerContract;

                newProposal.ConsultantIdentificationNumber = contextProject?.Consultant;
                newProposal.ConsultantPostalCode = db.ForeignCompanyOnlyPostalData.AsNoTracking().Where(x => x.InternalForeignCompanyID == contextProject.Consultant).Select(x => x.PostalCode).FirstOrDefault();
                newProposal.ConsultantDescription = contextProject?.ConsultantDescription;
                newProposal.ConsultantContractPartner = contextProject?.ConsultantContact;

                newProposal.ForeignCompanyEndUserIdentificationNumber = contextProject?.ForeignCompanyEndUser;
                newProposal.ForeignCompanyEndUserPostalCode = db.ForeignCompanyOnlyPostalData.AsNoTracking().Where(x => x.InternalForeignCompanyID == contextProject.ForeignCompanyEndUser).Select(x => x.PostalCode).FirstOrDefault();
                newProposal.ForeignCompanyEndUserDescription = contextProject?.ForeignCompanyEndUserDescription;
                newProposal.ForeignCompanyEndUserContractPartner = contextProject?.ForeignCompanyEndUserContact;


                newProposal.ProposalNameSuggestion = contextProject.ProjectNameSuggestion;
                newProposal.ProposalName = args.ProposalName;

                newProposal.CompanyID = contextProject.CompanyID;
                newProposal.CompanyIDValidityleDate = contextProject?.CompanyIDValidityDate;
                newProposal.IsContractPartnerCompanyIDValid = contextProject?.IsContractPartnerCompanyIDValid;

                newProposal.TaxIDOfLANDExporterValidityDate = contextProject?.TaxIDOfLANDExporterValidityDate;
                newProposal.TaxIDOfLANDExporter = contextProject?.TaxIDOfLANDExporter;
                newProposal.IsTaxIDOfLANDExporterValid = contextProject?.IsTaxIDOfLANDExporterValid;

                newProposal.TaxIDOfCustomerValidityDate = contextProject?.TaxIDOfCustomerValidityDate;
                newProposal.TaxIDOfCustomer = contextProject?.TaxIDOfCustomer;
                newProposal.IsTaxIDOfCustomerValid = contextProject?.IsTaxIDOfCustomerValid;

                newProposal.TaxIDOfFLRINTERValidityDate = contextProject?.TaxIDOfFLRINTERValidityDate;
                newProposal.TaxIDOfFLRINTER = contextProject?.TaxIDOfFLRINTER;
                newProposal.IsTaxIDOfFLRINTERValid = contextProject?.IsTaxIDOfFLRINTERValid;

                newProposal.VariableCurrency = args.VariableCurrency;

                newProposal.OfferDate = args.CreationDate;
                // ProposalValidUntil must be set: reading .Value on a null Nullable throws
                // InvalidOperationException, which the catch turns into an Error result.
                newProposal.ProposalValidUntil = args.ProposalValidUntil!.Value;
                newProposal.ProposalNumber = args.ProposalNumber;
                newProposal.ProposalVersion = args.ProposalVersion;
                newProposal.SetupLanguage = args.TranslationCulture;

                // New proposals start as in-work orders. The validity code below compares the date
                // with today's date: a proposal valid until tomorrow gets the valid code 2, and
                // one valid until today or earlier gets the invalid code 1.
                newProposal.ConfigurationEditStatus = ProposalEditStatusInWork;
                newProposal.ProposalType = ProposalTypeOrder;

                // Save the proposal ValidityStatusCode
                newProposal.ProposalValidityStatusCode =  (args.ProposalValidUntil!.Value > DateTimeExtensions.Now.Date)
                    ? ProposalValidityStatusValid
                    : ProposalValidityStatusInValid;

                newProposal.EstimatedSalesValue = null;
                newProposal.NegotiationStatus = args.NegotiationStatus;
                newProposal.TargetYear = args.TargetYear;
                newProposal.ExternalProposalNumber = args.ExternalProposalNumber;

                // A logged-in Principal is required; the creator's login, names and e-mail are
                // copied from it.
                newProposal.UserName = Principal!.LoginName;
                newProposal.UserFirstName = Principal.FirstName;
                newProposal.UserLastName = Principal.LastName;
                newProposal.UserEmail = Principal.EMail;

                newProposal.IsChangedBasePrototype = false;
                newProposal.ProcessingInformationIt = false;
                newProposal.ProcessingInformationUserManual = false;

                // Money totals start at zero, and the restructuring and processing flags start as
                // false.
                newProposal.TotalProposalValue = 0M;
                newProposal.SalesMarginAtTotalProposalValue = 0M;
                newProposal.ContributetToRestructuringFund = false;

                newProposal.AllowProductGroupsToBeExtendend = args.AllowProductGroupsToBeExtendend;
                newProposal.AllowProductGroupsToBeRestricted = args.AllowProductGroupsToBeRestricted;
                newProposal.MasterProposalNumber = args.MasterProposalNumber;
                newProposal.NameOfTender = args.NameOfTender;
                newProposal.PlaIdentificationNumber = args.PlaIdentificationNumber;
                newProposal.IsUsingGlobalPLAAssortment = args.IsUsingGlobalPLAAssortment;
                newProposal.IsUsingGlobalComponentList = args.IsUsingGlobalComponentList;
                newProposal.IsUsingAlternativeComponents = args.IsUsingAlternativeComponents;
                newProposal.ProjectCategoryDesignation = args.ProjectCategoryDesignation;
                newProposal.ProjectConditionFormSignDate = args.ProjectConditionFormSignDate;
                newProposal.ProjectLifeTime = args.ProjectLifeTime;
                newProposal.StartOfProjektDate = args.StartOfProjektDate;
                newProposal.StartOfUseDate = args.StartOfUseDate;
                newProposal.TenderExpirationDate = args.TenderExpirationDate;
                newProposal.TenderNotice = args.TenderNotice;
                newProposal.ProjectSumBeforeTest = args.ProjectSumBeforeTest;

                newProposal.IsAbsorbingFreightForwardingCosts = args.IsAbsorbingFreightForwardingCosts;
                newProposal.IsAbsorbingTravelingCosts = args.IsAbsorbingTravelingCosts;
                newProposal.IsGeneratedFromLocalUser = args.GeneratedFromLocalUser;


                // Creation time and creating user are stamped from one clock read.
                var now = DateTimeExtensions.Now;
                newProposal.CreatedAt = now;
                newProposal.CreatedById = CurrentUserId;

                // Links the proposal to the loaded project by its key.
                newProposal.Project = new ProjectKey(contextProject!);

                await AttachAdditionalEntitiesToProposal(newProposal);

                // The exchange-rate lookup receives the new proposal's id, so that id must already
                // be assigned above; the returned value is cast to decimal.
                newProposal.CalculationRateUsed = (decimal)_currencyService.GetMasterSalesPartnerCurrencyExchangeRateByInternalCurrencyId(
                    _componentContext.Resolve<IClientCommunicationService>(),
                    newProposal.InternalProposalID!.Value, 0, 1, false).Value;

                // The price calculation type is read from configuration, converted to the enum and
                // stored as its integer value.
                newProposal.PriceCalculationType = (int?) await _componentContext
                                                       .Resolve<IConfigurationService>()
                                                       .LoadConfigurationParameterValueAsync(KnownSysProfileValues.PriceCalculationType)
                                                       .ConvertTo<PriceCalculationType>();

                var sqlParametersPla = new List<SqlParameter>();
                // Only an explicit true takes the id from the proposal's ZPLIdNumber. False or
                // null looks up the project's PLA number by project number with a parameterized
                // raw query and keeps the first value, or null if none is found.
                if (newProposal.IsUsingGlobalPLAAssortment == true)
                {
                    newProposal.PlaIdentificationNumber = newProposal.ZPLIdNumber;
                } 
                else
                {
                    // IsUsingGlobalPLAAssortment is false
                    sqlParametersPla.Add(new SqlParameter()
                    {
                        ParameterName = "@projectN",
                        DbType = DbType.String,
                        Value = newProposal.ProjectIdentificationNumber,
                    });

                    newProposal.PlaIdentificationNumber = db.QueryObjectPlaIdNumber.FromSqlRaw("SELECT P.ProjectNumber as Id, P.ProjectPLAIdentificationNumber as Value FROM TBL_SYSADMIN_PROJECT as P WHERE P.ProjectNumber =@projectN ", sqlParametersPla.ToArray()).ToList().Select(i => i.Value).FirstOrDefault();
                }  
               
                // Parameters for the level update: the proposal's ProjectLevel, or Original when
                // it is unset, keyed by project id. They are built every time but used only for
                // first versions.
                var sqlParametersLevel = new List<SqlParameter>()
                {
                    new SqlParameter()
                    {
                        DbType = DbType.Int32,
                        ParameterName = "@ParameterInt",
                        Value = newProposal.ProjectLevel ?? (int)ProjektConfigurationStatus.Original,
                    },
                    new SqlParameter()
                    {
                        ParameterName = "@InternalProjectID",
                        Value = (object?)args.ProjectInternalId ?? DBNull.Value,
                    }
                };

                // A first version writes the level to the project at once and marks the proposal
                // as in work. Any later version is marked as a revision and leaves the project
                // level unchanged.
                if (args.ProposalVersion == 1)
                {
                    db.QueryObjectInsertData.FromSqlRaw("UPDATE TBL_SYSADMIN_PROJECT SET ProjectLevel = @ParameterInt WHERE InternalProjectID = @InternalProjectID ", sqlParametersLevel.ToArray()).Load();
                    newProposal.ConfigurationStatus = (int)ProjektConfigurationStatus.InWork;
                }
                else
                {
                    newProposal.ConfigurationStatus = (int)ProjektConfigurationStatus.Revision;
                }

                // The row is inserted and committed first and only then added to the full-text
                // index, so a failed save never reaches the index.
                db.ProposalListView.Add(newProposal);
                await db.SaveChangesAsync();

                _fullTextSearchManager.AddProposal(newProposal);

                return new Ok<IProposal>(newProposal);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<IProposal>(ex);
            }
        }

        public Result InvalidateCache(InvalidateCacheParameter parameter)
        {
            return SynchronousAsyncRunner.Run(() => InvalidateCacheAsync(parameter));
        }


        /// <summary>
        /// Clears in-memory proposal state held by this service; the work is synchronous and only
        /// wrapped in a completed task.
        /// </summary>
        public Task<Result> InvalidateCacheAsync(InvalidateCacheParameter parameter)
        {
            try
            {
                var ids = parameter?.InternalProposalIds;
                // No ids (null or empty) means a full reset: the loaded set is replaced and both
                // the current and the source proposal are dropped. With ids, only the matching
                // loaded proposals are removed, and the current or source proposal is dropped only
                // if its id is listed.
                if (!ids.HasItems())
                {
                    LoadedProposals = new();
                }
                else
                {
                    LoadedProposals?.RemoveWhere(p => ids.Contains(p.InternalProposalID));
                }

                if (!ids.HasItems() || ids.Any(x => x == CurrentProposal?.InternalProposalID))
                {
                    CurrentProposal = null;
                }

                if (!ids.HasItems() || ids.Any(x => x == this.SourceProposal?.InternalProposalID))
                {
                    SourceProposal = null;
                }
                return Task.FromResult((Result)new Ok());
            }
            catch (Exception)
            {
                // Any exception becomes a plain Error result, without logging or details.
                return Task.FromResult((Result)new Error());
            }
        }

        public Result SaveProposalUserRoleAssignment(UserRoleAssignment userRoleAssignment)
        {
            return SynchronousAsyncRunner.Run(() => SaveProposalUserRoleAssignmentAsync(userRoleAssignment));
        }
        public async Task<Result> SaveProposalUserRoleAssignmentAsync(UserRoleAssignment userRoleAssignment)
        {
            try
            {
                await using var db = _dbFactory.Create();
                // The insert is idempotent: if the same role, proposal and user already have a
                // row, the method returns Ok without writing anything.
                if (db.ProposalUserAccess.FirstOrDefault(x => x.UserAccessRole == userRoleAssignment.UserAccessRole && x.InternalProposalID == userRoleAssignment.ReferenceID && x.UserID == userRoleAssignment.UserID) != null)
                {
                    return new Ok();
                }
                var newRow = new ProposalUserAccess()
                {
                    UserAccessRole = userRoleAssignment.UserAccessRole,
                    InternalProposalID = userRoleAssignment.ReferenceID,
                    UserID = userRoleAssignment.UserID
                };
                // The checksum is computed on the finished row before it is added, so all three
                // key values are already set when it is calculated.
                _checksumValidator.UpdateChecksum(newRow);
                db.ProposalUserAccess.Add(newRow);
                await db.SaveChangesAsync();
                return new Ok();
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error(e);
            }
        }

        public Result<List<UserRoleAssignment>> LoadProposalUserRoleAssignments(Guid internalProposalID)
        {
            return SynchronousAsyncRunner.Run(() => LoadProposalUserRoleAssignmentsAsync(internalProposalID));
        }

        public async Task<Result<List<UserRoleAssignment>>> LoadProposalUserRoleAssignmentsAsync(Guid internalProposalID)
        {
            try
            {
                await using var db = _dbFactory.Create();
                // Filtering runs in the database and mapping runs in memory after ToListAsync. A
                // null user id becomes Guid.Empty, and a proposal with no rows yields an empty
                // list inside Ok.
                var data = (await db.ProposalUserAccess.Where(x => x.InternalProposalID == internalProposalID).ToListAsync())
                           .Select(x => new UserRoleAssignment()
                           {
                               UserAccessRole = x.UserAccessRole,
                               UserID = x.UserID ?? Guid.Empty,
                               ReferenceID = x.InternalProposalID
                           })
                           .ToList();
                return new Ok<List<UserRoleAssignment>>(data);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error<List<UserRoleAssignment>>(e);
            }
        }


        public Result<Proposal> SaveProposal(Proposal proposal)
        {
            return SynchronousAsyncRunner.Run(() => SaveProposalAsync(proposal));
        }

        public async Task<Result<Proposal>> SaveProposalAsync(Proposal proposal)
        {
            try
            {
                // Works on a clone that also carries internal server state; the clone's full
                // checksum is cleared, and the collector reduces it to the recorded changes only.
                var cloneableProposal = proposal.Clone().WithAddedInternalServerState();
                cloneableProposal.ProposalChecksum = null;
                var onlyChanged = proposalChangesCollector.ApplyOnlyRecordedChanges(cloneableProposal);

                // The change set is stamped with the current time and user, and these stamps are
                // copied onto the stored row below.
                onlyChanged.LastChange = DateTimeExtensions.Now;
                onlyChanged.ChangedById = CurrentUserId;

                await using var db = _dbFactory.Create();

                // The id arrives as a string and is parsed to a GUID; a malformed id throws
                // FormatException and ends in the catch.
                var dbProposal = await db.ProposalListView.FirstOrDefaultAsync(p => p.InternalProposalID == Guid.Parse(onlyChanged.InternalProposalID));

                // Three checksum comparisons act as an optimistic concurrency check in a fixed
                // order: general proposal data first, then configurations, then orders and
                // manufacturing data. The first mismatch returns its own message, and nothing is
                // written.
                if (dbProposal?.MinimalProposalChecksum != onlyChanged.MinimalProposalChecksum)
                {
                    return new Error<Proposal>($"Proposal has changed since load. Please reload");
                }

                if (dbProposal?.ConfigurationChecksum != onlyChanged.ConfigurationChecksum)
                {
                    return new Error<Proposal>($"At least one configuration has changed in the meantime");
                }

                if (dbProposal?.OrderAndManuFileDataChecksum != onlyChanged.OrderAndManuFileDataChecksum)
                {
                    return new Error<Proposal>($"Orders or ManuFileData has been changed in the meantime");
                }

                // The project, the type and the change stamp come from the change set.
                dbProposal.InternalProjectID = onlyChanged.Proposal.InternalProjectID;
                dbProposal.ProposalType = onlyChanged.Proposal.ProposalType;
                dbProposal.LastChange = onlyChanged.LastChange;
                dbProposal.ChangedById = onlyChanged.ChangedById;
                // The master link is taken from the incoming proposal itself, not from the change
                // set.
                dbProposal.MasterProposalID = proposal.MasterProposalID;
                // The pricing total and the order value only grow: the incoming value replaces the
                // stored one when it is nonzero and greater than the stored value, with a stored
                // null treated as 0. Example: with 500 stored, an incoming 600 gives 600, while an
                // incoming 400 or 0 keeps 500.
                dbProposal.TotalPricingCalculated = proposal.TotalPricingCalculated != 0 && proposal.TotalPricingCalculated    > (dbProposal.TotalPricingCalculated ?? 0)  ? proposal.TotalPricingCalculated  : dbProposal.TotalPricingCalculated ;
                dbProposal.OrderValue = proposal.OrderValue != 0 && proposal.OrderValue > (dbProposal.OrderValue ?? 0)  ? proposal.OrderValue : dbProposal.OrderValue;

                // After the commit, the full-text index is updated with the saved row, and that
                // stored row is what the method returns.
                db.ProposalListView.Update(dbProposal!);
                await db.SaveChangesAsync();

                _fullTextSearchManager.UpsertProposal(dbProposal);

                return new Ok<Proposal>(dbProposal);

            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<Proposal>(ex);
            }
        }
    }
}
