/*
 * Manages construction kits: it loads, copies, saves and deletes kit headers and items, answers
 * paged product-selection queries, and edits combination matrix constraints. Repository work goes
 * through IdentityService.Repository<T>(), while product queries and matrix constraints use Entity
 * Framework contexts created by _dbFactory. Item saves, item deletes and rule copies record master
 * structure and rule header IDs in session-cached lists. NotifyConstructionKitUpdated publishes
 * those lists and then clears them, so it belongs after a batch of changes. Program event hooks
 * can refuse new kits, filter headers by custom rights and adjust inserted items before they are
 * saved.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AutoMapper;
using ZENSANIA.BasicHelpers.DynamicQueryHelper;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.EntityHelpers.Extensions;
using ZENSANIA.EntityHelpers.Model;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Usersettings;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConstructionKit.Contracts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Entities.Helpers;
using ZENSANIA.SqlDataStructureHelper;
using Microsoft.EntityFrameworkCore;
using Autofac;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using PrismCompatibility;
using ConstructionKitHeader = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit.ConstructionKitHeader;
using ConstructionKitItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit.ConstructionKitItem;
using ConstructionKitItemEntity = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConstructionKitItem;
using ElementExternalDocument = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementExternalDocument;
using LBUser = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;
using OperationResult = ZENSANIA.DataTransfer.DTO.Common.OperationResult;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConstructionKit
{
    /// <summary>
    /// Service class for handling construction kit.
    /// </summary>
    [IsScriptRelevant]
    public class ConstructionKitService : ServiceBase, IConstructionKitService
    {
        #region Fields

        // ReSharper disable once InconsistentNaming
        private readonly ICachingService _cachingService;

        /// <summary>
        /// Each Create call yields a new context. GetProductsForLevelAsync disposes its own in a
        /// finally block, and the matrix load and save methods each create a fresh one.
        /// </summary>
        private readonly LeegooContextFactory _dbFactory;

        // ReSharper disable once InconsistentNaming
        private readonly IElementsService _elementsService;

        // ReSharper disable once InconsistentNaming
        private readonly ILBUsersService _lbUsersService;

        // ReSharper disable once InconsistentNaming
        private IProgramEventService _programEventService;

        // ReSharper disable once InconsistentNaming
        private readonly IServerValidator _serverValidator;

        /// <summary>
        /// Supplies the stored products-view setting that GetFavoriteProductIDs parses into the
        /// favorites list.
        /// </summary>
        private readonly IUserSettingsService _userSettingsService;

        /// <summary>
        /// Kept in addition to the instance handed to the base class; GetFavoriteProductIDs reads
        /// the login user through this field.
        /// </summary>
        private readonly IIdentityService _identityService;

        /// <summary>
        /// Blocks the caller until GetProductsForLevelAsync completes, by running it through
        /// SynchronousAsyncRunner, and returns its result unchanged.
        /// </summary>
        public Result<GetProductsForLevelResult> GetProductsForLevel(GetProductsForLevelArgs args)
        {
            return SynchronousAsyncRunner.Run(() => GetProductsForLevelAsync(args));
        }

        /// <summary>
        /// Builds one query over the items of the product selection kit and narrows it by level,
        /// favorites or search text. It then applies paging and sorting from args.QuerySettings and
        /// materializes the query with value maps that fill ProductFavoriteIndex and, on request,
        /// InfoDocumentID. The result carries the items and the QueryInfo produced by the query
        /// settings. When args.IncludeParent is set, it also carries the requested parent with its
        /// chain of ancestors linked through Parent. If no product selection header exists, an
        /// Error result is returned instead.
        /// </summary>
        public async Task<Result<GetProductsForLevelResult>> GetProductsForLevelAsync(GetProductsForLevelArgs args)
        {
            // The context lives for the whole method and is disposed in the finally block, so it
            // is released on the early error return and on exceptions too.
            Entity? database = _dbFactory.Create();

            try
            {
                // Takes the MasterStructureID of the first header of type ProductSelection; a null
                // result means no such header exists.
                var headerID = await database
                                  .ConstructionKitHeader.AsNoTracking()
                                  .Where(x => x.TypeOfMasterStructure == (int)MasterStructureType.ProductSelection)
                                  .Select(x => x.MasterStructureID)
                                  .FirstOrDefaultAsync();

                if (headerID == null)
                {
                    return new Error<GetProductsForLevelResult>("No product selection found");
                }

                // Nothing runs yet, because the query is composed step by step below. The filtered
                // Include loads only the dictionary texts in args.Language, and SequentialNumber
                // gives the display order.
                var query = database
                           .ConstructionKitItem
                           .AsNoTracking()
                           .Include(x => x.Element)
                           .ThenInclude(x => x.Dictionary.Where(y => y.SPRACHE == args.Language))
                           .Where(x => x.MasterStructureID == headerID)
                           .OrderBy(x => x.SequentialNumber)
                           .AsQueryable();

                // Stays null unless a parent level is requested together with IncludeParent; at
                // the end it is mapped to the hierarchy parent of the result.
                ConstructionKitItemEntity? currentParent = null;

                // Level narrowing applies only when browsing; favorites mode and text search look
                // across every level of the kit.
                if (!args.OnlyFavorites && string.IsNullOrWhiteSpace(args.SearchString))
                {
                    if (args.ParentID != null)
                    {
                        // Keeps only the direct children of the requested item.
                        query = query.Where(x => x.ParentItemID == args.ParentID);

                        if (args.IncludeParent)
                        {
                            // Loads the requested parent itself with the same includes, separately
                            // from the composed item query.
                            currentParent = await database
                                           .ConstructionKitItem
                                           .AsNoTracking()
                                           .Include(x => x.Element)
                                           .ThenInclude(x => x.Dictionary.Where(y => y.SPRACHE == args.Language))
                                           .FirstOrDefaultAsync(x => x.MasterStructureItemID == args.ParentID);

                            var parentItem = currentParent;

                            // Walks up the tree with one query per ancestor, linking each loaded
                            // item into the Parent of the one below it. Example: for a parent two
                            // levels below the root, two iterations load that parent's parent and
                            // then the root. The loop then stops because the root has no
                            // ParentItemID. It also stops when a lookup finds nothing.
                            while (parentItem != null && parentItem.ParentItemID != null)
                            {
                                parentItem.Parent = await database
                                                   .ConstructionKitItem
                                                   .AsNoTracking()
                                                   .Include(x => x.Element)
                                                   .ThenInclude(x => x.Dictionary.Where(y => y.SPRACHE == args.Language))
                                                   .FirstOrDefaultAsync(x => x.MasterStructureItemID == parentItem.ParentItemID);

                                parentItem = parentItem.Parent;
                            }
                        }
                    }
                    else
                    {
                        // Without a ParentID the top level is shown. The root is the item without
                        // a ParentItemID, found here with a synchronous query, and only its
                        // children are kept, so the root itself never appears in the list.
                        var root = query.Where(x => x.ParentItemID == null).Select(x => x.MasterStructureItemID).FirstOrDefault();

                        query = query.Where(x => x.ParentItemID == root);
                    }
                }

                // Loaded in every mode, because the favorites both filter the favorites view and
                // supply ProductFavoriteIndex for the items and for the parent.
                var favoriteProductIDs = await GetFavoriteProductIDs();


                if (args.OnlyFavorites)
                {
                    if (!favoriteProductIDs.HasItems())
                    {
                        // An empty favorites list gives an always-false filter, so an empty page
                        // still passes through the query settings and yields a QueryInfo.
                        query = query.Where(x => false);
                    }
                    else
                    {
                        // Keeps items whose element ID is in the favorites list; items without an
                        // element are excluded.
                        query = query
                            .Where(x =>
                                       x.InternalElementID != null &&
                                       favoriteProductIDs.Contains(x.InternalElementID.Value));
                    }
                }
                else
                {
                    // The parent's favorite index is its element's position in the favorites list,
                    // or null when the element is absent. Example: favorites [A, B, C] and parent
                    // element B give index 1, while element D gives IndexOf -1 and therefore null.
                    if (currentParent != null && currentParent.InternalElementID != null)
                    {
                        var index = favoriteProductIDs?.IndexOf(currentParent.InternalElementID.Value);

                        currentParent.ProductFavoriteIndex = index != -1 ? index : null;
                    }
                }

                if (!string.IsNullOrWhiteSpace(args.SearchString))
                {
                    // Matches a substring without regard to case by lowering both sides. The
                    // filtered Include does not limit this predicate, so the element's texts in
                    // any language are searched.
                    query = query.Where(x => x.Element.Dictionary.Any(y => y.OBJTEXT.ToLower().Contains(args.SearchString.ToLower())));
                }

                // Filled through the ref parameter by ApplyQuerySettings and returned next to the
                // items.
                QueryInfo? queryInfo = null;

                query = query.ApplyQuerySettings(args.QuerySettings, ref queryInfo, null);

                var includeOptions = new List<QueryInclude>();

                // Maps each favorite element ID to its list position, for example [A, B] to {A: 0,
                // B: 1}, so each materialized item gets ProductFavoriteIndex from its
                // InternalElementID. ToDictionary requires the favorite IDs to be distinct.
                includeOptions.Add(await QueryInclude.CreateCustom(
                                       query,
                                       x => x.InternalElementID,
                                       x => x.ProductFavoriteIndex,
                                       favoriteProductIDs?.Select((x, i) => (x, (object)i)).ToDictionary(x => x.x, x => x.Item2) ?? new Dictionary<Guid, object>()));

                if (args.IncludeDocumentIDs)
                {
                    // Runs the query as it stands after the query settings to collect the element
                    // IDs. It then loads the info documents of those elements as a map from
                    // element ID to document ID, which fills InfoDocumentID.
                    var elementIDs = query.Select(x => x.InternalElementID).ToList();

                    var infoDocuments = await database.ElementExternalDocument
                                                      .Where(x => x.ElementID != null && elementIDs.Contains(x.ElementID))
                                                      .HasFlag(ElementExternalDocument.DocumentType.InfoDocument)
                                                      .ToDictionaryAsync(x => x.ElementID.Value, x => (object)x.ID);

                    includeOptions.Add(await QueryInclude.CreateCustom(query, x => x.InternalElementID, x => x.InfoDocumentID, infoDocuments));
                }

                // Executes the query and applies each collected value map to the projected items.
                var projection = await query.Materialize(includeOptions);

                // The items and the parent are mapped to ProductInfo and wrapped together with
                // queryInfo.
                var items = Map.LbMapper.Map<List<ProductInfo>>(projection);
                var hierarchyParent = Map.LbMapper.Map<ProductInfo>(currentParent);

                return new Ok<GetProductsForLevelResult>(new GetProductsForLevelResult(new ApplyQueryResult<List<ProductInfo>>(items, queryInfo), hierarchyParent));
            }
            finally
            {
                if (database != null)
                {
                    await database.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Reads the favorites from the login user's settings for the products view. A value holds
        /// a prefix, then GUIDs separated by '|', optionally followed by a comma and further text.
        /// Example: "FavoriteInternalElementIDs=g1|g2,rest" becomes [g1, g2]. Without a login user
        /// or a matching setting, an empty list is returned. The work is synchronous and wrapped in
        /// a completed Task, and each part must parse as a GUID because Guid.Parse throws
        /// otherwise.
        /// </summary>
        private Task<List<Guid>> GetFavoriteProductIDs()
        {
            if (!_identityService.LoginUserID.HasValue)
            {
                return Task.FromResult(new List<Guid>());
            }

            _userSettingsService.GetUserSettings(_identityService.LoginUserID.Value, out var userSettings, null, "ProductsView.ProductsViewUserControl");

            // The setting is found by the start of its Value, not by a key, and the first matching
            // entry wins.
            var keyValue = userSettings
                          .FirstOrDefault(x => x.Value.StartsWith("FavoriteInternalElementIDs"))
                         ?.Value;

            // No matching setting means the user has no favorites.
            if (keyValue == null)
            {
                return Task.FromResult(new List<Guid>());
            }

            if (keyValue.Contains(','))
            {
                // Drops the comma and everything after it, keeping only the ID list.
                keyValue = keyValue.Remove(keyValue.IndexOf(','));
            }

            return Task.FromResult(keyValue
                                  .Replace("FavoriteInternalElementIDs=", "")
                                  .Split('|')
                                  .Select(Guid.Parse)
                                  .ToList());
        }

        /// <summary>
        /// Used by NotifyConstructionKitUpdated to publish
        /// BusinessLayerConstructionKitChangedEvent; a null aggregator skips that publication.
        /// </summary>
        public IEventAggregator EventAggregator { get; }

        #region Properties

        /// <summary>
        /// Session-scoped list of rule header logic IDs added by CopyElementRules. When the cache
        /// holds no list yet, a new one is stored under the key first, so later calls find a stored
        /// list. NotifyConstructionKitUpdated publishes and clears it.
        /// </summary>
        private List<Guid> AddedRuleHeaderIDs
        {
            get
            {
                var result = _cachingService.SessionData.Get<List<Guid>>("AddedRuleHeaderIDs");

                if (result == null)
                {
                    result = new List<Guid>();

                    _cachingService.SessionData.Store("AddedRuleHeaderIDs", result);
                }

                return result;
            }
        }

        /// <summary>
        /// Session-scoped list of master structure IDs touched by item saves and deletes, created
        /// on first access like AddedRuleHeaderIDs. IDs are added only when absent, so each kit
        /// appears once until NotifyConstructionKitUpdated clears the list.
        /// </summary>
        private List<Guid> ChangedMasterStructureIDs
        {
            get
            {
                var result = _cachingService.SessionData.Get<List<Guid>>("ChangedMasterStructureIDs");

                if (result == null)
                {
                    result = new List<Guid>();

                    _cachingService.SessionData.Store("ChangedMasterStructureIDs", result);
                }

                return result;
            }
        }

        /// <summary>
        /// Sends the ConstructionKitChanged server event to clients in
        /// NotifyConstructionKitUpdated.
        /// </summary>
        private IClientCommunicationService Client { get; }

        /// <summary>
        /// Used only to resolve the program event service on first access.
        /// </summary>
        private IComponentContext ComponentContext { get; set; }

        /// <summary>
        /// Looks up the user record for the login user, passing Guid.Empty when nobody is logged
        /// in.
        /// </summary>
        private LBUser CurrentLBUser
        {
            get
            {
                return _lbUsersService.GetLBUserForUserID(IdentityService.LoginUserID ?? Guid.Empty, false);
            }
        }

        /// <summary>
        /// Resolved from the container on first access rather than in the constructor, then kept in
        /// _programEventService for later calls.
        /// </summary>
        private IProgramEventService ProgramEventService => _programEventService ?? (_programEventService = ComponentContext.Resolve<IProgramEventService>());

        #endregion Properties

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConstructionKitService" /> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="client">The client.</param>
        /// <param name="componentContext">The component context.</param>
        /// <param name="lbUsersService">The lb users service.</param>
        /// <param name="serverValidator">The server validator.</param>
        /// <param name="elementsService">The elements service.</param>
        /// <param name="identityService">The identity service.</param>
        /// <param name="cachingService">The caching service.</param>
        /// <param name="dbFactory">The database factory.</param>
        /// <param name="userSettingsService">The user settings service.</param>
        public ConstructionKitService(
            IEventAggregator eventAggregator,
            IClientCommunicationService client,
            IComponentContext componentContext,
            ILBUsersService lbUsersService,
            IServerValidator serverValidator,
            IElementsService elementsService,
            IIdentityService identityService,
            ICachingService cachingService,
            LeegooContextFactory dbFactory,
            IUserSettingsService userSettingsService) : base(identityService)
        {
            // Only stores the dependencies; nothing is loaded or resolved here.
            EventAggregator = eventAggregator;
            Client = client;
            ComponentContext = componentContext;
            _lbUsersService = lbUsersService;
            _serverValidator = serverValidator;
            _elementsService = elementsService;
            _identityService = identityService;
            _cachingService = cachingService;
            _dbFactory = dbFactory;
            _userSettingsService = userSettingsService;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Copies the construction kit headers in a destination project.
        /// </summary>
        /// <param name="copyFromMasterStructureID">The master structure identifier.</param>
        /// <param name="newName">The name of the target.</param>
        /// <param name="newTypeOfMasterStructure">Type of target.</param>
        /// <param name="newRootInternalElementID"></param>
        /// <returns>The id of the construction kit header target</returns>
        public ConstructionKitHeadersResponse Copy(Guid copyFromMasterStructureID, string newName, int newTypeOfMasterStructure, Guid newRootInternalElementID)
        {
            // ReSharper disable once ReplaceWithSingleAssignment.True
            var repository = IdentityService.Repository<IConstructionKitHeadersRepository>();

            // The repository creates the copy, and its ObjectData holds the new headers; each
            // header must then pass the CreateNewProductConstructionKit hook.
            var response = repository.Copy(copyFromMasterStructureID, newName, newTypeOfMasterStructure, newRootInternalElementID);

            var newHeader = response.ObjectData;

            // Starts as success, and only a failing hook replaces it, so after the loop the result
            // reports the last failure, if there was one.
            response.OperationResult = new OperationResult() { Successful = true };

            newHeader.ForEach(
                item =>
                {

                    // Each new header is offered to the program event hook, which can fail
                    // outright or refuse creation through CanCreate. The return statements only
                    // end the callback for this header, and the loop continues with the next one.
                    var createNewProductConstructionKitResult = ProgramEventService.CreateNewProductConstructionKit(new CreateNewProductConstructionKitArgs(item), out var createNewProductConstructionKitReturnArgs);                       if (createNewProductConstructionKitResult.HasErrors)
                    {
                        response.OperationResult = new OperationResult(false, createNewProductConstructionKitResult.ErrorMessage);   
                        return;
                    }

                    if (!createNewProductConstructionKitReturnArgs.CanCreate)
                    {
                        response.OperationResult = new OperationResult(false, createNewProductConstructionKitReturnArgs.ErrorMessage);
                        return;
                    };
                });

            // Rückgängig machen der Erstellung der Hauptmerkmale, falls eine Erstellung nicht möglich ist
            if (response?.OperationResult is OperationResult { Successful: false })
            {
                // On failure, the header named by the first new entry is deleted again, undoing
                // the copy.
                var id = newHeader.FirstOrDefault()?.MasterStructureID;

                if (id.HasValue)
                {
                    repository.DeleteByPrimaryKey(id.Value);
                }
            }

            return response;
        }

        /// <summary>
        /// Copies the element rules.
        /// </summary>
        /// <param name="constructionKitCopyElementRulesSettings">The construction kit copy element rules settings.</param>
        /// <returns></returns>
        public CoreErrorInfo CopyElementRules(ConstructionKitCopyElementRulesSettings constructionKitCopyElementRulesSettings)
        {
            // Hole die konfigurator version der Quelle und überprüfe ob sie existiert
            var sourceConfiguratorVersion = IdentityService.Repository<IConfiguratorVersionsRepository>().LoadByPrimaryKey(constructionKitCopyElementRulesSettings.SourceConfiguratorVersionID);

            // The passed version IDs only identify the source and target configurators. A version
            // that is missing or has no ConfiguratorID stops the copy with the matching error.
            if (sourceConfiguratorVersion?.ConfiguratorID == null)
            {
                return new CoreErrorInfo(new BusinessLayerException(BusinessLayerError.UnknownSourceConfigurator));
            }

            // Hole die konfiguratorversion des ziels und überprüfe ob sie existiert
            var targetConfiguratorVersion = IdentityService.Repository<IConfiguratorVersionsRepository>().LoadByPrimaryKey(constructionKitCopyElementRulesSettings.TargetConfiguratorVersionID);

            if (targetConfiguratorVersion?.ConfiguratorID == null)
            {
                return new CoreErrorInfo(new BusinessLayerException(BusinessLayerError.UnknownTargetConfigurator));
            }

            // Aktuellste Versionen holen

            sourceConfiguratorVersion = IdentityService.Repository<IConfiguratorVersionsRepository>().Load(sourceConfiguratorVersion.ConfiguratorID.Value)?.OrderByDescending(item => item.Version).FirstOrDefault();
            // Both sides are replaced by the highest Version of their configurator, so rules are
            // read from and written to the newest versions whatever version IDs were passed.
            // Example: versions 1, 2 and 5 yield version 5.
            targetConfiguratorVersion = IdentityService.Repository<IConfiguratorVersionsRepository>().Load(targetConfiguratorVersion.ConfiguratorID.Value)?.OrderByDescending(item => item.Version).FirstOrDefault();

            /*
             * Überprüfe, ob die Konfiguratorversion existiert, da wir nur anhand des Konfigurators lesen
             */
            if (sourceConfiguratorVersion?.ConfiguratorID == null)
            {
                return new CoreErrorInfo(new BusinessLayerException(BusinessLayerError.SourceConfiguratorversionNotFound));
            }

            if (targetConfiguratorVersion?.ConfiguratorID == null)
            {
                return new CoreErrorInfo(new BusinessLayerException(BusinessLayerError.TargetConfiguratorversionNotFound));
            }

            /*
             * Lade die Ebenen aus den Konstruktionsreihen und überprüfe ob sie überein stimmen.
             */
            var sourceItems = constructionKitCopyElementRulesSettings.SourceConstructionKitTreeItem.Branch().ToList();
            var targetItems = constructionKitCopyElementRulesSettings.TargetConstructionKitTreeItem.Branch().ToList();

            // Both branches are flattened and paired by position, so they must hold the same
            // number of items; item i of the source maps onto item i of the target.
            if (sourceItems.Count != targetItems.Count)
            {
                return new CoreErrorInfo(new BusinessLayerException(BusinessLayerError.UnequalCountOfComponentsInBranch));
            }

            // Collects the adjusted rule headers for the target version; they are written only at
            // the end, after the target items are saved.
            var ruleCopyHelper = new RuleCopyHelper(targetItems.Count, targetConfiguratorVersion, IdentityService);

            // Rule headers of the source configurator's newest version; each source item's header
            // is found through its MasterStructureItemID.
            var ruleHeaders = IdentityService.Repository<IRuleHeadersRepository>()
                                             .Load(sourceConfiguratorVersion.ConfiguratorID.Value, sourceConfiguratorVersion.Version);

            for (var i = 0; i < sourceItems.Count; i++)
            {
                var sourceConstructionKitItem = sourceItems[i];
                var targetConstructionKitItem = targetItems[i];

                // The always-selected flag is copied even for items that have no rule header.
                targetConstructionKitItem.IsAlwaysSelected = sourceConstructionKitItem.IsAlwaysSelected;

                var ruleHeader = ruleHeaders.FirstOrDefault(item => item.MasterStructureItemID == sourceConstructionKitItem.MasterStructureItemID);

                if (ruleHeader != null)
                {
                    // Adjusts the source rule header onto the target item and records its LogicID
                    // for the change notification.
                    ruleCopyHelper.AdjustRuleHeader(ruleHeader, null, targetConstructionKitItem);

                    AddedRuleHeaderIDs.Add(ruleHeader.LogicID);
                }
            }

            // Save returns null on success, so the adjusted rule headers are written only after
            // the target items were saved. An item save error is returned without saving any
            // rules.
            return Save(targetItems) ?? ruleCopyHelper.SaveAdjustedRuleHeaders();
        }

        /// <summary>
        /// Deletes the construction kit header identified by the given parameter from the data source.
        /// </summary>
        /// <param name="masterStructureID">The master structure identifier.</param>
        /// <returns>
        /// Returns null if there is no error. Otherwise it returns an error info.
        /// </returns>
        public CoreErrorInfo DeleteByPrimaryKey(Guid masterStructureID)
        {
            // Deletes the whole header through the repository; unlike the item overload, it
            // records nothing in ChangedMasterStructureIDs.
            var repository = IdentityService.Repository<IConstructionKitHeadersRepository>();

            return repository.DeleteByPrimaryKey(masterStructureID);
        }

        /// <summary>
        /// Loads the item before deleting it so that its kit's MasterStructureID can be recorded
        /// for NotifyConstructionKitUpdated. An item that cannot be loaded is still passed to the
        /// repository delete, and checkRuleHeader and modifiedItems go to the repository unchanged.
        /// </summary>
        public CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue, bool checkRuleHeader, IEnumerable<ConstructionKitItem> modifiedItems)
        {
            var repository = IdentityService.Repository<IConstructionKitRepository>();

            var item = repository.LoadByPrimaryKey(primaryKeyValue);

            if (item != null)
            {
                if (item.MasterStructureID != null)
                {
                    if (!ChangedMasterStructureIDs.Contains(item.MasterStructureID.Value))
                    {
                        ChangedMasterStructureIDs.Add(item.MasterStructureID.Value);
                    }
                }
            }

            return repository.DeleteByPrimaryKey(primaryKeyValue, checkRuleHeader, modifiedItems);
        }

        /// <summary>
        /// Elimiates the locked entries.
        /// </summary>
        /// <param name="constructionKitHeader">The construction kit header.</param>
        /// <param name="referenceDate">The reference date.</param>
        public void EliminateLockedEntries(ConstructionKitHeader constructionKitHeader, DateTime referenceDate)
        {
            // Skip(1) leaves out the first entry of the flat list of RootTreeItem, so that entry
            // is never removed. An entry is removed when its element carries the general lock flag
            // or when its validity range does not include referenceDate.
            var itemsToRemove = constructionKitHeader.ConstructionKit
                                                    .Root.RootTreeItem
                                                    .GetFlatList()
                                                    ?.Skip(1)
                                                     .Where(item => item.Value.Element?.Flag2_WithGeneralLock == true || !item.Value.DateValidFrom.MatchToDateLimits(item.Value.DateValidTo, referenceDate))
                                                     .ToList();

            // Returns early when there is nothing to delete.
            if (!itemsToRemove.HasItems())
            {
                return;
            }

            // ReSharper disable once PossibleNullReferenceException
            itemsToRemove.Reverse();
            // Deletes in reverse flat-list order, so entries listed later are removed before the
            // entries listed ahead of them.
            itemsToRemove.ForEach(item => constructionKitHeader.ConstructionKit.Delete(item));
        }

        /// <summary>
        /// Fills the values of all combination matrix cells to the right of the given cell.
        /// </summary>
        /// <param name="item">The owner of the dependencies.</param>
        /// <param name="dependentItem">The validated item.</param>
        /// <param name="value">The value of the end point.</param>
        /// <returns>
        /// True if the value of the given item and given dependent item have changed otherwise false.
        /// </returns>
        public bool FillCombinationMatrixValues(
            TreeStructureItem<ConstructionKitItem> item,
            TreeStructureItem<ConstructionKitItem> dependentItem,
            CombinationMatrixConstraintValue value)
        {
            var startCell = new CombinationMatrixCell(item, dependentItem);
            var oldValue = item.Value.Dependencies[dependentItem.Value]?.Value;

            // The start cell's old value is the value the fill looks for. When it already equals
            // the new value, nothing changes and false is returned; otherwise the fill runs and
            // true is returned.
            if (oldValue == value)
            {
                return false;
            }

            // Collects every constraint changed by the fill so the whole set is saved through one
            // context instead of one save per cell.
            var changedConstraints = new List<CombinationMatrixConstraint>();

            // Example: items A, B and C stand against dependent X, with A-X and B-X holding 1 and
            // C-X holding 2. Setting A-X to 3 visits A-X and adds neighbor B-X because it also
            // holds 1. C-X is skipped, and A-X and B-X are saved as 3.
            FillNeighbors(startCell);

            if (changedConstraints.Any())
            {
                SaveCombinationMatrix(changedConstraints);
            }

            return true;

            // Breadth-first flood fill over the matrix grid. A cell's neighbors are the previous
            // and next item on one axis and the previous and next dependent item on the other. The
            // start cell is processed without checking the criterion, while every other cell must
            // hold the old value.
            void FillNeighbors(CombinationMatrixCell cell)
            {
                var cells = new List<CombinationMatrixCell> { cell };

                while (cells.Any())
                {
                    var currentCell = cells.ElementAt(0);

                    // Calculate all cells of the four directions
                    new CombinationMatrixCell[]
                        {
                            new CombinationMatrixCell(currentCell.Item?.Previous, currentCell.DependentItem),
                            new CombinationMatrixCell(currentCell.Item?.Next, currentCell.DependentItem),
                            new CombinationMatrixCell(currentCell.Item, currentCell.DependentItem?.Previous),
                            new CombinationMatrixCell(currentCell.Item, currentCell.DependentItem?.Next)
                        }
                       .Where(CellMatchesTheCriterion)

                       // If cells are collected multiple times they can also be saved multiple times.
                       // To avoid this check if the neighbor cell is already in the collection
                       .ForEach(x =>
                                {
                                    // Processed cells leave the list but are not queued again.
                                    // Once set to the new value, which differs from oldValue here,
                                    // they fail the criterion.
                                    if (!cells.Any(y => y.Item == x.Item && y.DependentItem == x.DependentItem) &&
                                        CellMatchesTheCriterion(x))
                                    {
                                        cells.Add(x);
                                    }
                                });

                    // Set the current cell to the same value as the start point
                    var changedConstraint = SetCombinationMatrixValue(currentCell.Item, currentCell.DependentItem, value, false);

                    // Saving is deferred: SetCombinationMatrixValue is called with saveChanges
                    // false, and the changed constraint is kept for the batch save.
                    changedConstraints.Add(changedConstraint);

                    // Removing the processed head after its neighbors were appended keeps the list
                    // working as a queue.
                    cells.RemoveAt(0);
                }
            }

            // A cell qualifies only when both tree items are present and its constraint exists and
            // equals oldValue. Neither side may be a title, the two axes must hold different items
            // so the diagonal is skipped, and the item needs a non-empty path.
            bool CellMatchesTheCriterion(CombinationMatrixCell cell)
            {
                // This local value is the cell's constraint; inside this local function it shadows
                // the method's value parameter.
                var value = cell.Item?.Value?.Dependencies[cell.DependentItem?.Value];

                return
                    cell.Item?.Value != null &&

                    // Are the cell and the dependent cell not null?
                    cell.DependentItem?.Value != null &&
                    value != null &&

                    // Is the value of the cell equal of the given value?
                    value.Value == oldValue &&

                    // Are the values of the cell not a title?
                    cell.Item.Value.IsTitle == false &&
                    cell.DependentItem.Value.IsTitle == false &&

                    cell.Item.Value.MasterStructureItemID != cell.DependentItem.Value.MasterStructureItemID &&

                    // Has the cell a path as string?
                    !string.IsNullOrEmpty(cell.Item.PathAsString);
            }
        }

        /// <summary>
        /// Gets the construction kit headers with filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="mustCheckCustomRights">if set to <c>true</c> [must check custom rights].</param>
        /// <returns></returns>
        public ConstructionKitHeaders GetKitHeadersWithFilter(FilterQuery filter, bool mustCheckCustomRights)
        {
            // ReSharper disable once ReplaceWithSingleAssignment.True
            var repository = IdentityService.Repository<IConstructionKitHeadersRepository>();

            // Without the rights check, the repository's filtered headers are returned as they
            // are.
            var constructionKitScripts = repository.GetHeadersWithFilter(filter);

            if (mustCheckCustomRights)
            {
                var checkCustomRightsArgs = new CheckCustomRightsConstructionKitArgs(constructionKitScripts);

                // The hook's filtered list replaces the headers only when the hook reports no
                // errors and returns the construction kit return type; otherwise the unfiltered
                // headers are returned.
                if (ProgramEventService.CheckCustomRights(checkCustomRightsArgs, out var returnArgs).HasErrors == false)
                {
                    if (returnArgs is CheckCustomRightsConstructionKitReturnArgs castArgs)
                    {
                        constructionKitScripts = new ConstructionKitHeaders(castArgs.FilteredObjects);
                    }
                }
            }

            return constructionKitScripts;
        }

        /// <summary>
        /// A method to allow adjusting the master structure items upon being dragged into the tree/inserted into the structure
        /// </summary>
        /// <param name="constructionKitInitializeInsertedItemsSettings"></param>
        public void InitializeInsertedConstructionKitItems(ConstructionKitInitializeInsertedItemsSettings constructionKitInitializeInsertedItemsSettings)
        {
            // The kit and its inserted tree items are handed to the
            // ProductConstructionKitItemsInserted hook, which can adjust them before they are
            // saved.
            var args = new ProductConstructionKitItemsInsertedArgs()
            {
                ConstructionKit = constructionKitInitializeInsertedItemsSettings.ConstructionKit,
                InsertedConstructionKitItems = constructionKitInitializeInsertedItemsSettings.InsertedConstructionKitItems,
            };

            ProgramEventService.ProductConstructionKitItemsInserted(args, out var returnArgs);

            // Saves the values of the inserted tree items, which also records their kit for
            // NotifyConstructionKitUpdated.
            Save(constructionKitInitializeInsertedItemsSettings.InsertedConstructionKitItems.Select(item => item.Value));
        }

        /// <summary>
        /// Determines whether name of the construction kit parameter is exists.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="primaryKeyExclude">The primary key exclude.</param>
        /// <returns>True if construction kit parameter name exist otherwise false.</returns>
        public bool IsNameExists(string name, Guid primaryKeyExclude)
        {
            return IdentityService.Repository<IConstructionKitHeadersRepository>().IsNameExists(name, primaryKeyExclude);
        }

        /// <summary>
        /// Loads the combination matrix and links the rows and cells of the current construction kit.
        /// </summary>
        /// <param name="kitHeader">The kit header.</param>
        public void LoadCombinationMatrix(ConstructionKitHeader kitHeader)
        {
            // The header is required because its MasterStructureID selects the stored constraints
            // and its kit tree receives them.
            if (kitHeader == null)
            {
                throw new ArgumentNullException(nameof(kitHeader));
            }

            // Load from database
            var templateConstraints = _dbFactory
                                   .Create()
                                   .CombinationMatrixConstraint
                                   .Where(x => x.ConstructionKitId == kitHeader.MasterStructureID)
                                   .ToList();

            // Each stored constraint is attached to the item whose MasterStructureItemID equals
            // the constraint's ComponentId, found by a breadth-first search of the loaded kit. The
            // kit tree must therefore be loaded first, as LoadConstructionKit does.
            templateConstraints
               .ForEach(constraint =>
                        {
                            // The item's Dependencies is created only when it is still null, and
                            // the constraint is then added to its Items.
                            var item = kitHeader.ConstructionKit.FindInBreadth(x => x.Value.MasterStructureItemID == constraint.ComponentId);

                            (item.Value.Dependencies ??= new CombinationMatrixContraints())
                               .Items
                               .AddRange(constraint);
                        });
        }

        /// <summary>
        /// Loads the construction kit.
        /// </summary>
        /// <param name="kitHeader">The kit header.</param>
        public void LoadConstructionKit(ConstructionKitHeader kitHeader)
        {
            // The repository fills kitHeader.ConstructionKit first. Matrix kits then need their
            // constraints, which are linked to the loaded tree items, so the two calls must run in
            // this order.
            IdentityService.Repository<IConstructionKitHeadersRepository>().LoadConstructionKit(kitHeader);

            if (kitHeader.MasterStructureType == MasterStructureType.Matrix)
            {
                LoadCombinationMatrix(kitHeader);
            }
        }

        /// <summary>
        /// Loads the kit headers.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns></returns>
        public ConstructionKitHeaders LoadKitHeaders(string language)
        {
            return IdentityService.Repository<IConstructionKitHeadersRepository>().Load(language);
        }

        /// <summary>
        /// Loads the kit header with the filter options.
        /// </summary>
        /// <param name="language">The selected text language.</param>
        /// <param name="masterStructureType">Type of the master structure.</param>
        /// <returns></returns>
        public ConstructionKitHeaders LoadKitHeadersByType(string language, MasterStructureType masterStructureType)
        {
            // Filters the headers by language and by the master structure type, passed as its
            // integer value.
            return IdentityService.Repository<IConstructionKitHeadersRepository>().GetHeadersWithFilter(
                new FilterConstructionKitHeader
                {
                    Language = language,
                    TypeOfMasterStructure = (Int32)masterStructureType,
                });
        }

        /// <summary>
        /// Loads the ProductInfos from the selected construction kit.
        /// </summary>
        /// <returns>A list of ProductInfos.</returns>
        public ProductInfos LoadProductInfos(bool includeDocuments = true, bool includeImages = true)
        {
            // Uses the login language for texts and the first ProductSelection header; null is
            // returned when no such header exists.
            var language = IdentityService.LoginLanguage;

            // Lade IDs der Elemente in der Konstruktionsreihe
            var constructionKitHeader = LoadKitHeadersByType(language, MasterStructureType.ProductSelection)?.FirstOrDefault();

            if (constructionKitHeader == null)
            {
                return null;
            }

            // The kit tree must be loaded before it can be walked.
            LoadConstructionKit(constructionKitHeader);

            var result = new ProductInfos { MasterStructureID = constructionKitHeader.MasterStructureID };

            // Walks the tree in depth order and skips the first item, so the root is not listed;
            // Level is the tree depth minus one. Images and external document counts are loaded
            // with one call each for every item that has an element, and either can be turned off
            // through the parameters.
            foreach (var constructionKitItem in constructionKitHeader.ConstructionKit.InDepth.Skip(1))
            {
                var productInfo = new ProductInfo
                {
                    MasterStructureItemID = constructionKitItem.MasterStructureItemID,
                    Description = constructionKitItem.Description,
                    ParentMasterStructureItemID = constructionKitItem.ParentItemID,
                    InternalElementID = constructionKitItem.InternalElementID,
                    Level = constructionKitItem.TreeItem.Depth - 1,
                    ParentInternalElementID = constructionKitItem.Element?.ParentInternalElementID,
                    HasChildren = constructionKitItem.TreeItem.HasChildren,
                    CatalogueID = constructionKitItem.CatalogueIDEffective,
                    ConfiguratorVersionID = constructionKitItem.Element?.ConfiguratorVersionID,
                    ElementID = constructionKitItem.Element?.ElementID,
                };

                if (productInfo.InternalElementID != null)
                {
                    if (includeImages)
                    {
                        productInfo.ProductImage = _elementsService.LoadElementProductImage(productInfo.InternalElementID.Value);
                    }

                    if (includeDocuments)
                    {
                        productInfo.CountExternalDocuments = IdentityService.Repository<IElementExternalDocumentsRepository>().CountExternalDocumentsForElement(productInfo.InternalElementID.Value);
                    }
                }

                result.ProductInfoItems.Add(productInfo);
            }

            return result;
        }

        /// <summary>
        /// Creates and returns a new construction kit header.
        /// </summary>
        /// <param name="constructionKitHeader">base created ConstructionKitParameter without pre and post conditions</param>
        /// <returns>
        /// A construction kit header without construction kit.
        /// </returns>
        public OperationResult NewConstructionKitHeader(out ConstructionKitHeader constructionKitHeader)
        {
            // ReSharper disable once ReplaceWithSingleAssignment.True
            var repository = IdentityService.Repository<IConstructionKitHeadersRepository>();

            // The repository supplies a header, and the CreateNewProductConstructionKit hook
            // decides whether it may be created.
            var baseAutoCreated = repository.NewConstructionKitHeader();

            var canCreateConstructionKit = _serverValidator.GetConstructionKitUserRights();

            // Cleared first so that every failing return leaves the out parameter null.
            constructionKitHeader = null;

            var result = ProgramEventService.CreateNewProductConstructionKit(new CreateNewProductConstructionKitArgs(baseAutoCreated), out var canCreateReturnArgsBase);

            if (result.HasErrors)
            {
                return new OperationResult(false, result.ErrorMessage);
            }

            if (!canCreateReturnArgsBase.CanCreate)
            {
                return new OperationResult(false, canCreateReturnArgsBase.ErrorMessage);
            }

            // The header is handed out only after the hook has allowed its creation.
            constructionKitHeader = baseAutoCreated;

            return new OperationResult();
        }

        /// <summary>
        /// Creates and returns a new construction kit item.
        /// </summary>
        /// <returns>
        /// A construction kit item.
        /// </returns>
        public ConstructionKitItem NewConstructionKitItem()
        {
            // ReSharper disable once ReplaceWithSingleAssignment.True
            var repository = IdentityService.Repository<IConstructionKitRepository>();

            // Creates the item through the repository; its kit is recorded for notification only
            // once the item is saved.
            return repository.NewConstructionKitItem();
        }

        public void NotifyConstructionKitUpdated()
        {
            // Publishes only when at least one kit was recorded; added rule header IDs alone do
            // not trigger a notification and stay in the session until a later call. The
            // in-process event carries the login user (Guid.Empty without one), the changed kits
            // and the added rule headers. Clients receive the changed kit IDs as the
            // ConstructionKitChanged server event.
            if (ChangedMasterStructureIDs.HasItems())
            {
                var args = new BusinessLayerConstructionKitChangedEventArgs(IdentityService.LoginUserID ?? Guid.Empty, ChangedMasterStructureIDs, AddedRuleHeaderIDs);

                EventAggregator?.GetEvent<BusinessLayerConstructionKitChangedEvent>().Publish(args);
                Client?.PublishServerEvent("ConstructionKitChanged", ChangedMasterStructureIDs);

                // Both lists are emptied after publishing, so the next batch of changes starts
                // fresh.
                ChangedMasterStructureIDs.Clear();
                AddedRuleHeaderIDs.Clear();
            }
        }

        /// <summary>
        /// Saves the specified construction kit header.
        /// </summary>
        /// <param name="kitHeader">The construction kit header.</param>
        /// <param name="options">The options.</param>
        /// <returns>
        /// Returns null if there is no error. Otherwise it returns an error info.
        /// </returns>
        public CoreErrorInfo Save(ConstructionKitHeader kitHeader, SaveConstructionKitHeaderSettings options)
        {
            // Saves the header through the repository; this overload records nothing for
            // NotifyConstructionKitUpdated.
            return IdentityService.Repository<IConstructionKitHeadersRepository>().Save(kitHeader, options);
        }

        /// <summary>
        /// Saves the specified construction kit items.
        /// </summary>
        /// <param name="items">The construction kit items.</param>
        /// <returns>
        /// Returns null if there is no error. Otherwise it returns an error info.
        /// </returns>
        public CoreErrorInfo Save(IEnumerable<ConstructionKitItem> items)
        {
            // ReSharper disable once ReplaceWithSingleAssignment.True
            var defaultItemList = items.ToList();

            // The items are enumerated once into a list that is reused for the repository save.
            // Only the first item's MasterStructureID is recorded, so a batch is treated as
            // belonging to one kit. An empty batch records nothing but is still passed to the
            // repository.
            var firstItem = defaultItemList.FirstOrDefault();

            if (firstItem != null)
            {
                if (firstItem.MasterStructureID != null)
                {
                    if (!ChangedMasterStructureIDs.Contains(firstItem.MasterStructureID.Value))
                    {
                        ChangedMasterStructureIDs.Add(firstItem.MasterStructureID.Value);
                    }
                }
            }

            return IdentityService.Repository<IConstructionKitRepository>().Save(defaultItemList);
        }

        /// <summary>
        /// Sets the combination matrix value of the given cell.
        /// </summary>
        /// <param name="item">The tree item.</param>
        /// <param name="dependentItem">The dependent tree item.</param>
        /// <param name="value">The value.</param>
        /// <param name="saveChanges">if set to <c>true [save changes]</c>.</param>
        /// <returns></returns>
        public CombinationMatrixConstraint? SetCombinationMatrixValue(
            TreeStructureItem<ConstructionKitItem> item,
            TreeStructureItem<ConstructionKitItem> dependentItem,
            CombinationMatrixConstraintValue value,
            bool saveChanges = true)
        {
            // The cell's constraint comes from the item's Dependencies, indexed by the dependent
            // item's value.
            var constraint = item.Value.Dependencies[dependentItem.Value];

            // Auf unterschiedlichen Value prüfen
            if (constraint.Value != value)
            {
                var itemHasChanged = constraint.Value != value;

                // The value is changed in place on the constraint object. With saveChanges false,
                // the caller must save the returned constraint itself, as
                // FillCombinationMatrixValues does.
                constraint.Value = value;

                if (itemHasChanged && saveChanges)
                {
                    SaveCombinationMatrix(constraint);
                }

                return constraint;
            }

            // Null signals that the cell already held this value, so nothing was changed or saved.
            return null;
        }

        /// <summary>
        /// Save the combination matrix constraint in the database.
        /// </summary>
        /// <param name="constraint">The constraint.</param>
        private void SaveCombinationMatrix(CombinationMatrixConstraint constraint)
        {
            // Wraps the single constraint in a list so both overloads share the batch save.
            SaveCombinationMatrix(new List<CombinationMatrixConstraint>(1) { constraint });
        }

        /// <summary>
        /// Save the combination matrix constraint in the database.
        /// </summary>
        /// <param name="constraints">The constraints.</param>
        private void SaveCombinationMatrix(List<CombinationMatrixConstraint> constraints)
        {
            // Deleted constraints are collected so they can be reset after the save.
            var deletedItems = new List<CombinationMatrixConstraint>();

            // Uses a new context for each call, so every constraint is added or attached here
            // rather than being tracked from an earlier load.
            var entity = _dbFactory.Create();

            constraints
               .ForEach(constraint =>
                        {
                            // An empty ConstraintId marks a constraint without a row. It gets a
                            // new ID, the login user as creator (Guid.Empty without one) and a UTC
                            // creation time, and is inserted.
                            if (constraint.ConstraintId == Guid.Empty)
                            {
                                constraint.ConstraintId = Guid.NewGuid();
                                constraint.CreatorID = IdentityService.LoginUserID ?? Guid.Empty;
                                constraint.CreationDate = DateTime.UtcNow;

                                entity.Add(constraint);
                            }
                            else
                            {
                                // For a constraint this context does not track, Entry returns a
                                // detached entry, and its state is set in the branches below.
                                var entry = entity.Entry(constraint);

                                // Delete
                                if (constraint.Value == default(CombinationMatrixConstraintValue))
                                {
                                    // The default value means the cell holds no constraint, so its
                                    // row is deleted instead of updated.
                                    entry.State = EntityState.Deleted;

                                    deletedItems.Add(constraint);
                                }
                                else
                                {
                                    // An existing constraint with a value gets the login user as
                                    // modifier and a UTC modification time.
                                    constraint.ModifierID = IdentityService.LoginUserID ?? Guid.Empty;

                                    constraint.ModificationDate = DateTime.UtcNow;

                                    entity.Attach(constraint);

                                    // Entferne ungenutzte Navigation Properties um bestehende Änderungen zu vermeiden.
                                    entry.Metadata.GetNavigations().ForEach(navigationProperty => navigationProperty.PropertyInfo?.SetValue(constraint, null));

                                    // Manipuliere EntityState Property Tracker
                                    entry.Metadata.GetProperties().ForEach(
                                        propertyInfo =>
                                        {
                                            // Every property except the primary key is flagged
                                            // modified, so the update writes all columns of the
                                            // constraint, not only the ones that differ.
                                            var property = entry?.Property(propertyInfo.Name);
                                            property.IsModified = !property.Metadata.IsPrimaryKey();
                                        });
                                }
                            }
                        });

            // All inserts, updates and deletes of the batch reach the database in this single
            // SaveChanges call.
            entity.SaveChanges();

            // Each deleted constraint gets an empty ConstraintId and is detached, so a later save
            // of the same object inserts a new row.
            deletedItems.ForEach(item =>
                                 {
                                     item.ConstraintId = Guid.Empty;
                                     entity.Entry(item).State = EntityState.Detached;
                                 });
        }

        #endregion Methods
    }
}
