/*
 * Part of the proposal service that wires up its dependencies, exposes proposal state kept in the
 * caching service, and narrows proposal queries by full-text search. Most state properties read
 * and write SessionData under fixed string keys, so every access goes back to the session store
 * and the service itself holds no copy. A few collaborating services are not injected but are
 * resolved from the component context on first use and then reused. The search helpers first check
 * that feature previews and both full-text indices are usable. Otherwise they return null or fall
 * back to a per-proposal check.
 */
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals;
using Autofac;
using DataTransfer.DTO.Common;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses.Contracts;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Global;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ProposalCustomDefinitions = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions;
using LBUser = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;

public partial class ProposalService : ServiceBase, IProposalService
{
    private string[] _booleanRepresentatingProperties =
        ["IsTechnicalReleased", "HasConcurrentEngineering", "IsLockedByTravelMode", "HasPricingRequirementInheritance", "ShowIncoTerms", "Compressed"];

    /// <summary>
    /// Stores each injected dependency in a field and passes the identity service to the base
    /// class. Services such as ProgramEventService or ProjectService are not parameters here; their
    /// properties resolve them through _componentContext when first read.
    /// </summary>
    public ProposalService(
        IServerValidator serverValidator,
        ILBUsersService lbUsersService,
        IConfigurationService configurationService,
        IProposalChangesCollector proposalChangesCollector,
        ILocalAttributesService localAttributesService,
        IConstructionKitService constructionKitService,
        ICurrencyService currencyService,
        IComponentContext componentContext,
        IComplementTableService complementTableService,
        ICustomDefinitionsService customDefinitionsService,
        ISysSettingsService sysSettingsService,
        IConfigurationProtocolService configurationProtocolService,
        IClientCommunicationService client,
        IDynamicEntitiesService dynamicEntitiesService,
        ICachingService cachingService,
        IIdentityService identityService,
        LeegooContextFactory dbFactory,
        ISysProfileService sysProfileService,
        ChecksumValidator checksumValidator,
        ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper.RolePermissionLoader rolePermissionLoader,
        FullTextSearchManager fullTextSearchManager,
        ILogwatchService logwatch
    ) : base(identityService)
    {
        this.serverValidator = serverValidator;
        this.proposalChangesCollector = proposalChangesCollector;
        this.configurationService = configurationService;
        this.localAttributesService = localAttributesService;
        this.constructionKitService = constructionKitService;
        this.complementTableService = complementTableService;
        this.customDefinitionsService = customDefinitionsService;
        _sysSettingsService = sysSettingsService;
        _lbUsersService = lbUsersService;
        _configurationProtocolService = configurationProtocolService;
        _client = client;
        _dynamicEntitiesService = dynamicEntitiesService;
        _cachingService = cachingService;
        _dbFactory = dbFactory;
        _sysProfileService = sysProfileService;
        _checksumValidator = checksumValidator;
        _rolePermissionLoader = rolePermissionLoader;
        _currencyService = currencyService;
        _componentContext = componentContext;
        _fullTextSearchManager = fullTextSearchManager;
        _logwatch = logwatch;

        // The logger is named after the declaring class and is used below when the element text
        // search fails.
        _logger = LogManager.GetCurrentClassLogger();
    }

    /// <summary>
    /// Gets or sets the current proposal.
    /// </summary>
    /// <value>The current proposal.</value>
    public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal CurrentProposal
    {
        // Reads the session key "CurrentProposal"; CurrentProposalEntity uses its own key, so the
        // two properties do not share a slot.
        get => _cachingService.SessionData.Get<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal>("CurrentProposal");
        // The old proposal loses its currency-change handler before the new value is stored, and
        // the new one gains it afterwards, so only the proposal now in the session raises
        // OnTargetCurrencyChangedEvent into this service. Both checks go through the getter and
        // read the session, so the second one sees the value just stored. Setting null only
        // detaches.
        set
        {
            if (CurrentProposal != null)
            {
                CurrentProposal.OnTargetCurrencyChangedEvent -= OnTargetCurrencyChangedEvent;
            }

            _cachingService.SessionData.Store("CurrentProposal", value);

            if (CurrentProposal != null)
            {
                CurrentProposal.OnTargetCurrencyChangedEvent += OnTargetCurrencyChangedEvent;
            }
        }
    }

    /// <summary>
    /// Keeps the DTO form of the proposal under its own session key, apart from CurrentProposal.
    /// Its setter wires no events.
    /// </summary>
    public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal? CurrentProposalEntity
    {
        get => _cachingService.SessionData.Get<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal>("CurrentProposalEntity");
        set => _cachingService.SessionData.Store("CurrentProposalEntity", value);
    }

    /// <summary>
    /// Gets or sets the proposal custom definitions.
    /// </summary>
    /// <value>The proposal custom definitions.</value>
    public List<ProposalCustomDefinitions> ProposalCustomDefinitions
    {
        // Kept in GlobalData rather than SessionData, unlike every other cached property in this
        // file.
        get => _cachingService.GlobalData.Get<List<ProposalCustomDefinitions>>("ProposalCustomDefinitionsCache");
        set => _cachingService.GlobalData.Store("ProposalCustomDefinitionsCache", value);
    }

    /// <summary>
    /// Gets the configuration service.
    /// </summary>
    /// <value>The configuration service.</value>
    private IConfigurationService ConfigurationService
    {
        get
        {
            return configurationService;
        }
    }

    private IProgramEventService ProgramEventService
    {
        get
        {
            // Resolved from the Autofac container on the first read and kept in the backing field;
            // later reads return the same instance. The other lazily resolved services below
            // follow the same pattern.
            return _programEventService ?? (_programEventService = _componentContext.Resolve<IProgramEventService>());
        }
    }

    private IFavoritesService FavoritesService
    {
        get
        {
            return _favoritesService ?? (_favoritesService = _componentContext.Resolve<IFavoritesService>());
        }
    }

    private ICalculationDataService CalculationDataService
    {
        get
        {
            return _calculationDataService ?? (_calculationDataService = _componentContext.Resolve<ICalculationDataService>());
        }
    }

    private IDocumentGeneratorService DocumentGeneratorService
    {
        get
        {
            return _documentGeneratorService ?? (_documentGeneratorService = _componentContext.Resolve<IDocumentGeneratorService>());
        }
    }

    /// <summary>
    /// Gets the travel mode service.
    /// </summary>
    /// <value>The travel mode service.</value>
    private ITravelModeService TravelModeService
    {
        get
        {
            return _travelModeService ?? (_travelModeService = _componentContext.Resolve<ITravelModeService>());
        }
    }

    private ISystemViewsService SystemViewsService
    {
        get
        {
            return _systemViewsService ?? (_systemViewsService = _componentContext.Resolve<ISystemViewsService>());
        }
    }

    private IProjectService ProjectService
    {
        get
        {
            return _projectService ?? (_projectService = _componentContext.Resolve<IProjectService>());
        }
    }

    /// <summary>
    /// Gets the current LB user.
    /// </summary>
    /// <value>The current LB user.</value>
    private LBUser CurrentLBUser
    {
        get
        {
            // Not cached: each read asks the users service again. A missing login user ID is
            // passed as Guid.Empty rather than null.
            return _lbUsersService.GetLBUserForUserID(IdentityService.LoginUserID ?? Guid.Empty, false);
        }
    }

    private List<LoadProposalUserRightEnums> ListProposalUserRightEnums
    {
        get
        {
            // Recomputed by GetListOfProposalUserRightEnums on every access, so callers reading it
            // repeatedly pay for each call.
            return GetListOfProposalUserRightEnums();
        }
    }

    /// <summary>
    /// Gets the local attributes service.
    /// </summary>
    /// <value>The local attributes service.</value>
    private ILocalAttributesService LocalAttributesService
    {
        get
        {
            return localAttributesService;
        }
    }

    /// <summary>
    /// Gets the proposal changes collector.
    /// </summary>
    /// <value>The proposal changes collector.</value>
    private IProposalChangesCollector ProposalChangesCollector
    {
        get
        {
            return proposalChangesCollector;
        }
    }

    /// <summary>
    /// Gets the LB validator.
    /// </summary>
    /// <value>The LB validator.</value>
    private IServerValidator ServerValidator
    {
        get
        {
            return serverValidator;
        }
    }

    /// <summary>
    /// Gets the lock counters.
    /// </summary>
    /// <value>
    /// The lock counters.
    /// </value>
    private Dictionary<Guid, int>? ProposalLockCounters
    {
        get
        {
            // Maps proposal IDs to lock counts for the current session. It is null until something
            // stores a dictionary, and the getter does not create one.
            return _cachingService.SessionData.Get<Dictionary<Guid, int>>("LockCounters");
        }
        set
        {
            _cachingService.SessionData.Store("LockCounters", value);
        }
    }

    /// <summary>
    /// BeginUpdate bracketing counter for try-from-cache execution.
    /// </summary>
    private int? BeginUpdateCount
    {
        get
        {
            // A missing value is turned into 0 and written back, so the getter never returns null
            // and increments start from zero. Storing null through the setter makes the next read
            // reset it to 0.
            var value = _cachingService.SessionData.Get<int?>("BeginUpdateCount");
            if (!value.HasValue)
            {
                value = 0;
                _cachingService.SessionData.Store("BeginUpdateCount", value);
            }

            return value;
        }
        set
        {
            _cachingService.SessionData.Store("BeginUpdateCount", value);
        }
    }

    /// <summary>
    /// Gets or sets the loaded proposals.
    /// </summary>
    /// <value>
    /// The loaded proposals.
    /// </value>
    private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposals? LoadedProposals
    {
        get
        {
            // Holds the proposals collection for the session. It is null until a load stores it.
            return _cachingService.SessionData.Get<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposals>("LoadedProposals");
        }
        set
        {
            _cachingService.SessionData.Store("LoadedProposals", value);
        }
    }

    /// <summary>
    /// Gets and sets the FilterControlItemValues from the latest LoadProposals call.
    /// </summary>
    /// <value>
    /// The FilterControlItemValues
    /// </value>
    private FilterControlItemValues? ProposalFilterValues
    {
        get
        {
            // Holds the filter values of the last proposal load for the session, or null if none
            // were stored.
            return _cachingService.SessionData.Get<FilterControlItemValues?>("ProposalFilterValues");
        }
        set
        {
            _cachingService.SessionData.Store("ProposalFilterValues", value);
        }
    }

    private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal? SourceProposal
    {
        get
        {
            return _cachingService.SessionData.Get<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal>("SourceProposal");
        }
        set
        {
            _cachingService.SessionData.Store("SourceProposal", value);
        }
    }

    /// <summary>
    /// Upper bound for prefetched component-filter proposal IDs, 10,000 unless changed. Because it
    /// is internal, code in the same assembly can override it.
    /// </summary>
    internal int MaxPrefetchedComponentFilterProposalIds { get; set; } = 10_000;

    /// <summary>
    /// Returns the IDs of proposals in the query that have at least one configuration item whose
    /// component or element texts match the search. Null means full-text search could not be used
    /// or failed. An empty set means it ran and found nothing.
    /// </summary>
    private HashSet<Guid>? TryBatchFullTextSearch(IQueryable<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal> queryable, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FilterProposal filter)
    {
        if (!IsFtsAvailable())
        {
            return null;
        }

        using var context = _dbFactory.Create();
        // The candidate IDs are materialized so the configuration-item query below can use them in
        // a Contains filter in its own context.
        var proposalIds = queryable.Select(p => p.InternalProposalID).ToList();

        var ciInScope = context.ConfigurationItem.AsNoTracking().Where(x => x.InternalProposalID != null && proposalIds.Contains(x.InternalProposalID.Value));
        if (filter.TextSearchOnlyFree)
        {
            // When only free items are searched, a configuration item counts only if its element
            // exists and has IsFreeItem equal to 1.
            ciInScope = ciInScope.Where(x => context.Element.Any(e => e.InternalElementID == x.InternalElementID && e.IsFreeItem == 1));
        }
        // Brings the matching (proposal, component, element) triples into memory; one proposal can
        // appear in many rows.
        var cisInScope = ciInScope.Select(x => new { InternalProposalID = x.InternalProposalID!.Value, x.ComponentID, x.InternalElementID }).ToList();

        if (cisInScope.Count == 0)
        {
            return [];
        }

        // Searches component texts only for the distinct component IDs found above. An error here
        // returns null without logging, unlike the element search below.
        var (error, compIds) = _fullTextSearchManager.SearchComponentTexts(filter.TextSearchTerm, filter.TextSearchLanguage, filter.TextSearchType, cisInScope.Select(x => x.ComponentID).Distinct().ToList());

        if (error is not null)
        {
            return null;
        }

        // Items without an element ID are left out of the element search, but their component can
        // still match above.
        var (elementSearchError, elemIds) = _fullTextSearchManager.SearchElementTexts(filter.TextSearchTerm, filter.TextSearchLanguage, filter.TextSearchType, cisInScope.Where(x => x.InternalElementID.HasValue).Select(x => x.InternalElementID!.Value).Distinct().ToList());
        if (elementSearchError is not null)
        {
            _logger.Error(elementSearchError);
            return null;
        }
        // A null result list from either search is treated as no matches rather than as a failure.
        var matchingCompIds = compIds?.ToHashSet() ?? [];
        var matchingElemIds = elemIds?.ToHashSet() ?? [];

        // A proposal matches if any of its items matches by component or by element. Example:
        // items (P1, C1, E1), (P1, C2, no element) and (P2, C3, E3), with component hits {C2} and
        // element hits {E3}, give {P1, P2}. With element hits empty the result is {P1}.
        return cisInScope.Where(m => matchingCompIds.Contains(m.ComponentID) || (m.InternalElementID.HasValue && matchingElemIds.Contains(m.InternalElementID.Value))).Select(m => m.InternalProposalID).ToHashSet();
    }

    /// <summary>
    /// Checks if all required Full-Text Search indices (DataStructures and ItemMaster) are available.
    /// Independent of the dataset size. Requirements of feature preview are also checked.
    /// </summary>
    private bool IsFtsAvailable()
    {
        // FTS requires feature preview to be enabled
        bool canUsePreview = Enum.Parse<DocumentGeneratorMode>(_sysSettingsService.GetParameterValue(SysSettingsParameter.DocumentGeneratorMode)) switch
        {
            DocumentGeneratorMode.ASPOSE => true,
            DocumentGeneratorMode.DX => serverValidator.ValidateCanUseFeaturePreviews(out _),
            _ => false,
        };
        // Enum.Parse throws if the stored setting is not an enum member name. ASPOSE allows the
        // preview without further checks, DX requires the validator to allow feature previews, and
        // any other mode disables full-text search.
        if (!canUsePreview)
        {
            return false;
        }
        var (dataStructuresError, dataStructuresEnabled) = _fullTextSearchManager.IsIndexAvailable(BuiltInFullTextTable.DataStructures);
        var (itemMasterError, itemMasterEnabled) = _fullTextSearchManager.IsIndexAvailable(BuiltInFullTextTable.ItemMaster);
        // Both the DataStructures and the ItemMaster index must report no error and be enabled.
        // One missing index is enough to turn full-text search off.
        return dataStructuresError is null && dataStructuresEnabled && itemMasterError is null && itemMasterEnabled;
    }


    /// <summary>
    /// Applies FTS across every proposal in the list.
    /// </summary>
    private IQueryable<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal> ApplyFullTextSearchPerProposal(
        IQueryable<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal> queryable,
        FilterProposal filter)
    {
        // Materializes the candidate IDs and tests each with ProposalMatchesSearchTerm. This costs
        // at least one check per proposal, compared with the two index searches of the batch path.
        var proposalIds = queryable.Select(p => p.InternalProposalID).ToList();

        var matchingProposalIds = new HashSet<Guid>();

        // One shared set is passed to every ProposalMatchesSearchTerm call, so state it records
        // persists across the whole loop.
        var proposalsChecked = new HashSet<Guid>();

        foreach (var proposalId in proposalIds)
        {
            if (ProposalMatchesSearchTerm(proposalId, filter, proposalsChecked))
            {
                matchingProposalIds.Add(proposalId);
            }
        }

        // The returned query is still deferred; it keeps the original shape and filtering and adds
        // only a membership test against the matching IDs.
        return queryable.Where(p => matchingProposalIds.Contains(p.InternalProposalID));
    }

    public Result<RolePermissionInfo> LoadProposalPermissions(Guid internalProposalID)
    {
        // Blocking wrapper that runs the asynchronous permission load to completion through
        // SynchronousAsyncRunner for callers that cannot await.
        return ZENSANIA.BasicHelpers.Helpers.SynchronousAsyncRunner.Run(() => LoadProposalPermissionsAsync(internalProposalID));
    }

    public async Task<Result<RolePermissionInfo>> LoadProposalPermissionsAsync(Guid internalProposalID)
    {
        // Delegates to the role permission loader and passes its Result through unchanged.
        return await _rolePermissionLoader.LoadProposalPermissionsAsync(internalProposalID);
    }
}
