/*
 * Serves element master data: loading and filtering elements, saving, copying and deleting them,
 * their texts, external documents and calculation data, per-client edit locks, and local attribute
 * information, mostly by delegating to repositories obtained from IdentityService. Script hooks in
 * the lazily resolved program event service can filter loaded elements, generate element IDs, veto
 * creation and initialize new calculation data. Two caches live in the global cache and are shared
 * beyond one instance: the user-defined calculation columns and a dictionary of local attribute
 * infos per internal element ID, which writes clear and reads rebuild. Save records each saved ID
 * in a per-instance list that NotifyElementsUpdated later publishes as one event and then empties.
 * Lock nesting is counted per instance and persisted only as the element's LockedByUserID through
 * Save.
 */
using Autofac;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.EntityHelpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Elements;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Images;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Elements.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Global;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Entities.Helpers;
using Microsoft.EntityFrameworkCore;
using NLog;
using PrismCompatibility;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using TXTextControl;
using Element = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Element;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Elements
{
    using Elements = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Elements;
    using ElementExternalDocument = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementExternalDocument;
    using ElementExternalDocumentEntity = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementExternalDocument;

    /// <summary>
    /// Instance fields hold the lock counters, the pending changed IDs, the lazily resolved
    /// services and the blank Word document, so two instances share the global caches but not
    /// these.
    /// </summary>
    [IsScriptRelevant]
    public class ElementsService : ServiceBase, IElementsService
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Blocks the caller until the async load finishes and returns the same Ok or Error result
        /// as LoadElementExternalDocumentsAsync.
        /// </summary>
        public Result<List<ElementExternalDocumentEntity>> LoadElementExternalDocuments(GetElementExternalDocumentsParameter parameter) => SynchronousAsyncRunner.Run(() => LoadElementExternalDocumentsAsync(parameter));

        /// <summary>
        /// Returns the external documents attached to any of the given element IDs, ordered by
        /// description, as an Ok result. An empty ID list yields an Error without touching the
        /// database. Any exception, including the one Enumerable.Any throws for a null ID list, is
        /// logged and returned as an Error instead of being thrown.
        /// </summary>
        public async Task<Result<List<ElementExternalDocumentEntity>>> LoadElementExternalDocumentsAsync(GetElementExternalDocumentsParameter parameter)
        {
            ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper.ILogwatch logwatcher = null;

            try
            {
                if (!parameter.ElementIDs.Any())
                    return new Error<List<ElementExternalDocumentEntity>>("No element ids given");

                // The stopwatch starts only after the ID check, so an early rejection logs no
                // timing; it is stopped only on the success path.
                logwatcher = _logwatch.Start();

                // use short-lived DB context for the read operation
                await using (var db = _dbFactory.Create())
                {
                    // Untracked read: rows with a null ElementID are excluded before the Contains
                    // check, which is what lets ElementID.Value be read there.
                    IQueryable<ElementExternalDocumentEntity> query = db.ElementExternalDocument
                        .AsNoTracking()
                        .Where(x => x.ElementID != null && parameter.ElementIDs.Contains(x.ElementID.Value))
                        .OrderBy(x => x.Description);

                    // Applied only when at least one type is given. Aggregate starts from the base
                    // query and hands the result of each HasFlag call to the next, so with types A
                    // and B the query becomes base.HasFlag(A).HasFlag(B).
                    if (parameter.Type?.Any() == true)
                        query = parameter.Type.Aggregate(query, (current, documentType) => current.HasFlag(documentType));

                    List<ElementExternalDocumentEntity> list;
                    // With ExcludeContent only the listed metadata columns are selected and mapped
                    // back into entities, so the document content column is not read; otherwise
                    // whole rows are loaded.
                    if (parameter.ExcludeContent)
                        list = await query.ToListWithSelect(x => new
                        {
                            x.ID,
                            x.ElementID,
                            x.Flags,
                            x.Extension,
                            x.Description,
                            x.CreateDate,
                            x.ModifiyDate,
                            x.CreatorID,
                            x.ModifierID,
                            x.Compressed
                        });
                    else
                        list = await query.ToListAsync();

                    // The count in the log message is the number of documents actually returned.
                    logwatcher.Stop($"Loaded {list.Count} external documents");
                    return new Ok<List<ElementExternalDocumentEntity>>(list);
                }
            }
            catch (Exception ex)
            {
                // Runs for failures in the query or the projection; the context has already been
                // disposed by the await using block at this point.
                _logger.Error(ex);
                return new Error<List<ElementExternalDocumentEntity>>(ex);
            }
        }

        #region Fields

        /// <summary>
        /// Nesting count of exclusive locks per internal element ID for this instance, created on
        /// first use by GetLockCounter or SetLockCounter; an element without an entry counts as
        /// zero.
        /// </summary>
        private Dictionary<Guid, int> _elementLockCounters;

        /// <summary>
        /// Upper bound for the attempt counter in Save's ID regeneration loop; with the loop as
        /// written at most four generated IDs are validated.
        /// </summary>
        private const int MaxAttemptNumber = 5;

        /// <summary>
        /// Used to resolve IProgramEventService and ICalculationDataService on first use rather
        /// than in the constructor.
        /// </summary>
        private readonly IComponentContext _componentContext;

        private readonly IEventAggregator _eventAggregator;
        private readonly IServerValidator _serverValidator;
        private readonly ISysSettingsService _sysSettingsService;
        private readonly ILBUsersService _lbUsersService;
        private readonly ICachingService _cachingService;
        private readonly LeegooContextFactory _dbFactory;
        private readonly FullTextSearchManager _fullTextSearchManager;
        private readonly IMaterialListService _materialListService;
        private readonly IClientCommunicationService _clientCommunicationService;
        private readonly DocumentCreatorRepository _documentCreatorRepository;
        private readonly ILogwatchService _logwatch;

        /// <summary>
        ///     lazy loaded
        /// </summary>
        private IProgramEventService _programEventService;

        /// <summary>
        ///     lazy loaded
        /// </summary>
        private ICalculationDataService _calculationDataService;

        /// <summary>
        ///     lazy loaded
        /// </summary>
        private List<Guid> _changedInternalElementIDs;

        /// <summary>
        /// Bytes of a blank Word document, built once per instance by EmptyElementDocument and
        /// reused afterwards.
        /// </summary>
        private byte[] emptyElementDocument;

        /// <summary>
        /// Field names that RepresentsBooleanValue reports as boolean; matching is exact and
        /// case-sensitive.
        /// </summary>
        private readonly string[] _booleanRepresentatingProperties = { "IsExternalSupply" };
        #endregion

        /// <summary>
        /// Only stores dependencies; nothing is loaded here, and the program event and calculation
        /// data services are resolved later through the component context.
        /// </summary>
        public ElementsService(
            IServerValidator serverValidator,
            IComponentContext componentContext,
            ISysSettingsService sysSettingsService,
            ILBUsersService lbUsersService,
            IEventAggregator eventAggregator,
            ICachingService cachingService,
            IIdentityService identityService,
            LeegooContextFactory dbFactory,
            IMaterialListService materialListService,
            IClientCommunicationService clientCommunicationService,
            DocumentCreatorRepository documentCreatorRepository,
            FullTextSearchManager fullTextSearchManager,
            ILogwatchService logwatch)
            : base(identityService)
        {
            _serverValidator = serverValidator;
            _componentContext = componentContext;
            _sysSettingsService = sysSettingsService;
            _lbUsersService = lbUsersService;
            _eventAggregator = eventAggregator;
            _cachingService = cachingService;
            _dbFactory = dbFactory;
            _materialListService = materialListService;
            _clientCommunicationService = clientCommunicationService;
            _documentCreatorRepository = documentCreatorRepository;
            _fullTextSearchManager = fullTextSearchManager;
            _logwatch = logwatch;
        }

        #region Properties
        /// <summary>
        /// Each resolves its service once per instance on first access and keeps it in the backing
        /// field for later calls.
        /// </summary>
        private IProgramEventService ProgramEventService => _programEventService ?? (_programEventService = _componentContext.Resolve<IProgramEventService>());
        private ICalculationDataService CalculationDataService => _calculationDataService ?? (_calculationDataService = _componentContext.Resolve<ICalculationDataService>());

        /// <summary>
        /// Reads the non-predefined element calculation columns from the global cache; on a miss
        /// they are loaded from the calculation data admin repository and stored under the same
        /// key. NotifyCalculationDataTableStructureUpdated clears that key so the next read reloads
        /// them.
        /// </summary>
        private IList<CalculationDataColumn> UserDefinedCalculationDataColumns
        {
            get
            {
                var columns = _cachingService.GlobalData.Get<IList<CalculationDataColumn>>("ElementCalculationDataColumns");

                if (columns != null) return columns;

                using (new DebugStopWatch("Cache Load: element calculation data columns"))
                {
                    columns = IdentityService
                        .Repository<ICalculationDataAdminRepository>()
                        .GetCalculationDataColumns(CalculationDataTableType.ELEMENT)
                        .Where(col => col.Predefined == false)
                        .ToList();

                    _cachingService.GlobalData.Store("ElementCalculationDataColumns", columns);

                    return columns;
                }
            }
        }

        /// <summary>
        /// Created empty on first access; Save appends to it and NotifyElementsUpdated publishes
        /// and clears it, so all IDs saved in between are reported together, duplicates included.
        /// </summary>
        private List<Guid> ChangedInternalElementIDs => _changedInternalElementIDs ?? (_changedInternalElementIDs = new List<Guid>());
        /// <summary>
        /// Returned by GetElementDocumentFileData when no text ID is given. The first call creates
        /// a TX Text Control document, polls in 10 ms steps until IsCreated is true, saves it in
        /// MSWord format into the field and disposes the control; later calls return the stored
        /// bytes.
        /// </summary>
        private byte[] EmptyElementDocument
        {
            get
            {
                if (emptyElementDocument != null)
                {
                    return emptyElementDocument;
                }

                using TXTextControl.ServerTextControl document = new TXTextControl.ServerTextControl();

                document.Create();
                while (!document.IsCreated)
                {
                    Thread.Sleep(10);
                }

                document.Save(out emptyElementDocument, BinaryStreamType.MSWord);

                return emptyElementDocument;
            }
        }

        /// <summary>
        /// Shared dictionary from internal element ID to local attribute infos, kept in the global
        /// cache. When the cache entry is missing, a new empty dictionary is created and stored, so
        /// callers get a non-null instance. Every write to it in this class happens under a lock on
        /// the dictionary itself.
        /// </summary>
        private Dictionary<Guid, BaseLocalAttributeInfos> BaseLocalAttributeInfosCache
        {
            get
            {
                var cache = _cachingService.GlobalData.Get<Dictionary<Guid, BaseLocalAttributeInfos>>("BaseLocalAttributeInfos");

                if (cache == null)
                {
                    cache = new Dictionary<Guid, BaseLocalAttributeInfos>();
                    _cachingService.GlobalData.Store("BaseLocalAttributeInfos", cache);
                }

                return cache;
            }
        }

        #endregion

        #region Public Methods

        /// <inheritdoc />
        public Elements GetElements()
        {
            var elements = IdentityService.Repository<IElementsRepository>().GetElements();

            SetLoginLanguage(elements);

            return elements;
        }


        /// <inheritdoc />
        public ElementsResponse GetElementsWithFilter(FilterQuery filterElement, NavigationSource? context = null)
        {
            // Unless the caller opted out, the row limit comes from system settings; a configured
            // value of -1 switches the limit check off for this filter.
            if (!filterElement.NotCheckMaxRowNumber)
            {
                filterElement.MaxRowNumber = _sysSettingsService.GetFilterMaxRowNumber();

                if (filterElement.MaxRowNumber == -1)
                    filterElement.NotCheckMaxRowNumber = true;
            }

            var usesTextSearchInAspose = false;
            // The long-text path applies only to a FilterElement in outer-join mode. A non-blank
            // TextSearch is first resolved to matching element IDs, otherwise DirectSelectElements
            // are used as given; either way the filter is switched to plain FilterQuery with an IN
            // condition over those IDs.
            if (filterElement is FilterElement f && f.FilterMode == ElementsFilterMode.FilterQueryWithOuterJoin)
            {
                // Check if search text is null or whitespace
                if (!f.TextSearch.IsNullOrWhiteSpace())
                {
                    using (_logwatch.Create("Performed longtext search on elements."))
                    {
                        // Yields element IDs as strings, or null after a logged error.
                        var matchingIDs = FindMatchingElements(f);
                        usesTextSearchInAspose = true;
                        f.FilterMode = ElementsFilterMode.FilterQuery;
                        f.AdvancedWhere = GetFullTextFilterWhere(matchingIDs);
                    }
                }
                else if (f.DirectSelectElements?.Any() == true)
                {
                    usesTextSearchInAspose = true;
                    f.FilterMode = ElementsFilterMode.FilterQuery;
                    f.AdvancedWhere = GetFullTextFilterWhere(f.DirectSelectElements);
                }
            }

            // The repository runs the possibly rewritten filter; when its ObjectData is null the
            // script hook is skipped and setting the login language does nothing.
            var baseResult = IdentityService.Repository<IElementsRepository>().GetElementsWithFilter(filterElement);

            if (baseResult.ObjectData != null)
            {
                // error is ignored if occured
                var loadElementsResult = ProgramEventService.LoadElements(new LoadElementsArgs
                {
                    Elements = baseResult.ObjectData.AsQueryable(),
                    CurrentSchemaName = _lbUsersService.GetCurrentLBUser()?.SystemViewHeader?.Name,
                    Context = context
                }, out var loadElementsReturnArgs, out var disposeScriptContext);

                // The script result replaces the repository list only when the hook reported no
                // errors and returned a non-null FilteredElements sequence; otherwise the
                // unfiltered list stays.
                if (!loadElementsResult.HasErrors && loadElementsReturnArgs != null)
                {
                    var filteredElements = loadElementsReturnArgs.FilteredElements?.ToList();

                    if (filteredElements != null)
                    {
                        baseResult.ObjectData = new Elements();
                        baseResult.ObjectData.AddRange(filteredElements);
                    }
                }

                // The filtered sequence has already been copied by ToList before the script
                // context is disposed; the dispose runs whether or not the hook reported errors.
                disposeScriptContext.Invoke();
            }

            SetLoginLanguage(baseResult.ObjectData);

            // The cast succeeds because the flag is set only inside the FilterElement branch
            // above.
            if (usesTextSearchInAspose)
            {
                // Reset to longtext filtering for saving the list later,
                // since we only want to save longtexts as a last resort 
                // and not a bloated SELECT IN (...) statement.
                var resetFilter = (FilterElement)filterElement;
                resetFilter.FilterMode = ElementsFilterMode.FilterQueryWithOuterJoin;
                resetFilter.AdvancedWhere = null;
            }

            return baseResult;
        }

        /// <summary>
        /// Selects the login-language dictionary entry on each element; a null collection is
        /// skipped.
        /// </summary>
        private void SetLoginLanguage(Elements elements)
        {
            var loginLanguage = IdentityService.LoginLanguage;
            elements?.ForEach(item => item.SetCurrentDictionaryEntry(loginLanguage));
        }

        /// <inheritdoc />
        public Elements GetElementsHeaders()
        {
            var elements = IdentityService.Repository<IElementsRepository>().GetHeaders();

            SetLoginLanguage(elements);

            return elements;
        }

        /// <inheritdoc />
        public Elements GetFreeElements()
        {
            var elements = IdentityService.Repository<IElementsRepository>().GetFreeElements();

            SetLoginLanguage(elements);

            return elements;
        }

        /// <inheritdoc />
        public ElementDocuments GetAllElementDocuments()
        {
            return IdentityService.Repository<IElementDocumentsRepository>().LoadAll();
        }

        /// <inheritdoc />
        public ElementDocuments GetElementDocuments(Guid elementID, string language)
        {
            return IdentityService.Repository<IElementDocumentsRepository>().Load(elementID, language);
        }

        public CrossReferenceInfo GetCrossReferenceInfo(Guid elementID)
        {
            return IdentityService.Repository<IElementsRepository>().GetCrossReferenceInfo(elementID);
        }

        public ListOfUnusedInfo GetUnusedInfoAll(string language)
        {
            return IdentityService.Repository<IElementsRepository>().GetUnusedInfoAll(language);
        }

        public ListOfUnusedInfo GetUnusedInfoFiltered(FilterQuery filterElement, string language)
        {
            return IdentityService.Repository<IElementsRepository>().GetUnusedInfoFiltered(filterElement, language);
        }

        /// <summary>
        /// The repository builds the element; when requested, its ElementID comes from the program
        /// event script and is not checked for existence here.
        /// </summary>
        public Element NewElement(bool createAndAssignElementID = false)
        {
            var element = IdentityService.Repository<IElementsRepository>().NewElement();

            if (createAndAssignElementID)
            {
                var eventArgs = new CreateNewElementIdArgs { Instance = element };
                element.ElementID = ProgramEventService.GenerateNewElementId(eventArgs);
            }

            return element;
        }

        /// <inheritdoc />
        public SaveElementResponse Save(Element element)
        {
            // Deleting requires the validator to accept the element given its cross references; a
            // rejection returns the message in an error response and nothing is saved.
            if (element.State() == ObjectState.Deleted)
            {
                var crossReferenceInfo = GetCrossReferenceInfo(element.InternalElementID);

                if (!_serverValidator.ValidatePrerequisitesDeleteElement(element, crossReferenceInfo, out var message))
                {
                    return new SaveElementResponse { ErrorInfo = new CoreErrorInfo(new DeleteElementException(message)) };
                }
            }
            else if (element.State() == ObjectState.Added)
            {
                // For an added element, an ID that fails validation, which receives whether the ID
                // already exists, is not rejected at once; the script is asked for replacement IDs
                // first.
                var idExists = ElementIDExists(element.ElementID);
                var elementValid = _serverValidator.ValidatePrerequisitesCreateElement(element, idExists, out var errorMessage);
                if (!elementValid)
                {
                    var tmpID = element.ElementID;
                    var eventArgs = new CreateNewElementIdArgs { Instance = element };
                    var elementId = ProgramEventService.GenerateNewElementId(eventArgs);
                    if (!string.IsNullOrEmpty(elementId))
                    {
                        // Trace with MaxAttemptNumber 5: candidates are validated while the
                        // counter is 1, 2, 3 and 4; after the fourth failure the counter becomes
                        // 5, one more ID is generated and the loop ends without validating it. A
                        // null or empty first candidate skips the loop.
                        int numberOfAttempts = 1;
                        do
                        {
                            element.ElementID = elementId;
                            idExists = ElementIDExists(elementId);
                            elementValid = _serverValidator.ValidatePrerequisitesCreateElement(element, idExists, out errorMessage);
                            if (elementValid)
                            {
                                break;
                            }
                            numberOfAttempts++;
                            elementId = ProgramEventService.GenerateNewElementId(eventArgs);
                        }
                        while (numberOfAttempts < MaxAttemptNumber);
                    }

                    // If no candidate passed, the caller's original ID is restored and a create
                    // error returned; on success elementId still holds the accepted candidate, so
                    // this assignment keeps it.
                    if (!elementValid)
                    {
                        element.ElementID = tmpID;
                        return new SaveElementResponse { ErrorInfo = new CoreErrorInfo(new CreateElementException(errorMessage)) };
                    }
                    else
                    {
                        element.ElementID = elementId;
                    }
                }
            }
            else if (element.State() == ObjectState.Modified)
            {
                // Modified elements go through the modify validator; a rejection returns its
                // message in an error response and nothing is saved.
                if (!_serverValidator.ValidatePrerequisitesModifyElement(element, out var message))
                {
                    return new SaveElementResponse { ErrorInfo = new CoreErrorInfo(new DeleteElementException(message)) };
                }
            }

            // The ID is recorded before the repository save and regardless of its outcome, so
            // NotifyElementsUpdated may also report elements whose save returned an error.
            ChangedInternalElementIDs.Add(element.InternalElementID);

            var repository = IdentityService.Repository<IElementsRepository>();
            // The repository's error info is passed on as is, together with the final ElementID,
            // which differs from the one passed in when a replacement was generated.
            return new SaveElementResponse
            {
                ErrorInfo = repository.Save(element),
                ObjectData = element.ElementID
            };
        }

        public bool ElementIDExists(string elementID)
        {
            return IdentityService.Repository<IElementsRepository>().ElementIDExists(elementID);
        }

        /// <inheritdoc />
        public ElementDocuments LazyLoadElementDocuments(Guid elementID, string language)
        {
            return IdentityService.Repository<IElementDocumentsRepository>().LazyLoad(elementID, language);
        }

        /// <inheritdoc />
        public byte[] GetElementDocumentFileData(Guid? stammTextID)
        {
            // A text ID loads the stored file bytes; a null ID returns the blank Word document
            // built by EmptyElementDocument.
            var elementDocumentRepo = IdentityService.Repository<IElementDocumentsRepository>();
            if (stammTextID.HasValue)
            {
                return elementDocumentRepo.GetFileData(stammTextID.Value);
            }

            return EmptyElementDocument;
        }

        [Obsolete]
        public ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoAll(string language)
        {
            return IdentityService.Repository<IElementsRepository>().GetWithoutDescriptionInfoAll(language);
        }

        [Obsolete]
        public ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoFiltered(FilterQuery filterElement, string language)
        {
            return IdentityService.Repository<IElementsRepository>().GetWithoutDescriptionInfoFiltered(filterElement, language);
        }

        /// <inheritdoc />
        public ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoAll(string language, IList<string> languageList)
        {
            return IdentityService.Repository<IElementsRepository>().GetWithoutDescriptionInfoAll(language, languageList);
        }

        /// <inheritdoc />
        public ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoFiltered(FilterQuery filterElement, string language, IList<string> languageList)
        {
            return IdentityService.Repository<IElementsRepository>().GetWithoutDescriptionInfoFiltered(filterElement, language, languageList);
        }

        /// <inheritdoc />
        public IList<string> GetViewNames(Guid userID)
        {
            return IdentityService.Repository<IElementsRepository>().GetCalculationViewNames(userID);
        }

        public StammCalculationData GetStammCalculationData(Guid internalElementID)
        {
            return IdentityService.Repository<IStammCalculationDataRepository>().GetDataByElementID(internalElementID);
        }

        public IList<ViewColumnDefinition> GetCalculationColumnDefinitions(string viewName, string language, Guid userID)
        {
            return IdentityService.Repository<IElementsRepository>().GetCalculationColumnDefinitions(viewName, language, userID);
        }

        /// <summary>
        /// Pass-through to the lazily resolved calculation data service, as are the three obsolete
        /// calculation data methods that follow.
        /// </summary>
        [Obsolete("Use CalculationDataService.SaveElementCalculationData() instead")]
        public CoreErrorInfo SaveElementCalculationData(IList<StammCalculationDataItem> items)
        {
            return CalculationDataService.SaveElementCalculationData(items);
        }

        [Obsolete("Use CalculationDataService.DeleteElementCalculationData() instead")]
        public CoreErrorInfo DeleteElementCalculationData(Guid elementCalculationDataID, bool useIntervalLogic = true)
        {
            return CalculationDataService.DeleteElementCalculationData(elementCalculationDataID, useIntervalLogic);
        }

        [Obsolete("Use CalculationDataService.InsertElementCalculationData() instead")]
        public CoreErrorInfo InsertElementCalculationData(StammCalculationDataItem item, bool useIntervalLogic = true)
        {
            return CalculationDataService.InsertElementCalculationData(item, useIntervalLogic);
        }

        [Obsolete("Use CalculationDataService.CopyElementCalculationData() instead")]
        public CopyStammCalculationDataItemResponse CopyElementCalculationData(StammCalculationDataItem item, bool useIntervalLogic = true)
        {
            return CalculationDataService.CopyElementCalculationData(item, useIntervalLogic);
        }

        public ElementAttributeValues GetElementAttributeValues(Guid elementID, string language)
        {
            var repo = IdentityService.Repository<IElementsRepository>();
            // The EDIT_VALUE_ITEM_FOR_ALL_LANGUAGES setting is read on every call and handed to
            // the repository along with the language.
            var editValuesForAllLanguages = _sysSettingsService.GetParameterValue(SysSettingsParameter.EDIT_VALUE_ITEM_FOR_ALL_LANGUAGES);

            return repo.GetElementAttributeValues(elementID, language, editValuesForAllLanguages);
        }

        public ElementAttributeValues GetElementAttributeValues(Guid elementID, string language, IList<string> localAttributeNames)
        {
            var repo = IdentityService.Repository<IElementsRepository>();
            var editValuesForAllLanguages = _sysSettingsService.GetParameterValue(SysSettingsParameter.EDIT_VALUE_ITEM_FOR_ALL_LANGUAGES);

            return repo.GetElementAttributeValues(elementID, language, editValuesForAllLanguages, localAttributeNames);
        }

        public CoreErrorInfo SwitchLocalAttributeValue(bool active, Guid internalElementID, Guid internalAttributeID)
        {
            var repo = IdentityService.Repository<IElementsRepository>();
            
            // The element's cached attribute infos are dropped before the change is written, so
            // the next lookup rebuilds them from the database instead of returning stale values.
            ClearLocalAttributeInfoCache(internalElementID);

            return repo.SwitchLocalAttributeValue(active, internalElementID, internalAttributeID);
        }

        /// <inheritdoc />
        public SaveElementAttributeValueResponse Save(ElementAttributeValue item)
        {
            var repo = IdentityService.Repository<IElementsRepository>();
            var editValuesForAllLanguages = _sysSettingsService.GetParameterValue(SysSettingsParameter.EDIT_VALUE_ITEM_FOR_ALL_LANGUAGES);

            ClearLocalAttributeInfoCache(item.InternalElementID);

            return repo.Save(item, editValuesForAllLanguages);
        }

        /// <summary>
        /// Removes one element's entry from the shared attribute cache; nothing happens when the
        /// cache or the entry does not exist. Only the removal itself runs under the lock on the
        /// dictionary.
        /// </summary>
        private void ClearLocalAttributeInfoCache(Guid internalElementId)
        {
            var cache = _cachingService.GlobalData.Get<Dictionary<Guid, BaseLocalAttributeInfos>>("BaseLocalAttributeInfos");
            if (cache?.ContainsKey(internalElementId) == true)
            {
                lock (cache)
                {
                    cache.Remove(internalElementId);
                }
            }
        }

        public ElementsResponse Copy(Guid copyFromInternalElementID, CopyElementSettings copySettings)
        {
            // If the requested new ID is taken and the settings allow it, one replacement ID is
            // generated by the script, with no element instance, and checked again; unlike Save
            // there is no retry loop.
            var newElementIDExists = ElementIDExists(copySettings.NewElementID);

            if (newElementIDExists && copySettings.TryCreateNewElementIDIfAlreadyExists)
            {
                var eventArgs = new CreateNewElementIdArgs { Instance = null };
                copySettings.NewElementID = ProgramEventService.GenerateNewElementId(eventArgs);

                newElementIDExists = ElementIDExists(copySettings.NewElementID);
            }

            // The validator decides with the final ID and whether it exists; a rejection returns a
            // copy error before anything is written.
            if (!_serverValidator.ValidatePrerequisitesCopyElement(copyFromInternalElementID, copySettings.NewElementID, newElementIDExists, out var message))
            {
                return new ElementsResponse { ErrorInfo = new CoreErrorInfo(new CopyElementException(message)) };
            }

            var takeOverMaterialdata = copySettings.TakeOverMaterialdata; // Retten, weil in der SP CreateElementCopy mit diesem Wert Kosten und Kalkulationsdaten kopiert werden, wir kopieren aber das Materiallist selbst mit kopierten Preisen
            // When material data is taken over, both flags are turned off for the repository copy
            // and the saved value drives the copy below; the caller's copySettings object keeps
            // the changed flags.
            if (takeOverMaterialdata)
            {
                copySettings.TakeOverMaterialdata = false;
                copySettings.TakeOverCalculation = false;
            }
            var response = IdentityService.Repository<IElementsRepository>().Copy(copyFromInternalElementID, copySettings);

            if (response.ErrorInfo != null)
                return response;

            // The new element's key is taken from the first returned element; texts and material
            // data are copied only when it is present.
            var newInternalElementID = response.ObjectData?.FirstOrDefault()?.InternalElementID;
            if (newInternalElementID.HasValue && copySettings.TakeOverTextElement)
            {
                _documentCreatorRepository.CopyElementTexts(copyFromInternalElementID, newInternalElementID.Value);
            }

            // For each calculation data record of the source, a new record with a fresh GUID, the
            // same validity range, passive flag and remark and copies of all calculation field
            // values is saved for the new element, then its material items are copied from the old
            // record ID to the new one.
            if (newInternalElementID != null && takeOverMaterialdata)
            {
                var elementCalculationDatas = IdentityService
                    .Repository<IStammCalculationDataRepository>()
                    .GetDataByElementID(copyFromInternalElementID);

                foreach (var elementCalculationData in elementCalculationDatas)
                {
                    // Eine neue StammCalculationData vorbereiten
                    var newElementCalculationData = new StammCalculationDataItem
                    {
                        InternalElementID = newInternalElementID,
                        ElementID = copySettings.NewElementID,
                        ElementCalculationDataID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                        ValidFrom = elementCalculationData.ValidFrom,
                        ValidTo = elementCalculationData.ValidTo,
                        IsPassiv = elementCalculationData.IsPassiv,
                        Remark = elementCalculationData.Remark
                    };

                    // 'Im Stamm benutzerdefinierte Kalkulationsdaten' kopieren:
                    foreach (var srcField in elementCalculationData.CalculationFields.Values)
                    {
                        // Fields are rebuilt from the source name and data type; only the value is
                        // carried over.
                        var newField = new CalculationField(srcField.FieldName, srcField.DataType, null) { Value = srcField.Value };

                        newElementCalculationData.CalculationFields.Add(newField.FieldName, newField);
                    }

                    // Neu modifizierte StammCalculationData abspeichern:
                    var iecdRepo = IdentityService.Repository<IStammCalculationDataRepository>();
                    // The first failing save or material copy ends the method with the error
                    // attached to the response; the copied element and any records saved before
                    // that remain.
                    var errorInfo = iecdRepo.Save(newElementCalculationData);
                    if (errorInfo != null)
                    {
                        response.ErrorInfo = errorInfo;
                        return response;
                    }

                    // Alle MaterialItems kopieren:
                    var saveResult = _materialListService
                        .CopyMaterialItemInfosForElementCalculationData(
                            elementCalculationData.ElementCalculationDataID,
                            newElementCalculationData.ElementCalculationDataID);

                    if (!saveResult.Successful)
                    {
                        response.ErrorInfo = new CoreErrorInfo(saveResult.GetException());
                        return response;
                    }
                }
            }

            return response;
        }

        public OperationResult FireOnCreateNewElement(Element newElement, Element sourceElement = null)
        {
            // Fires the create-element script hook: a script error, or return arguments with
            // CanCreate false, yields a failed OperationResult with the matching message; anything
            // else, including no return arguments, succeeds.
            var result = ProgramEventService.CreateNewElement(new CreateNewElementArgs(newElement, sourceElement), out var returnArgs);
            if (result.HasErrors)
            {
                return new OperationResult(false,result.ErrorMessage);
            }

            if (returnArgs != null && !returnArgs.CanCreate)
            {
                return new OperationResult(false, returnArgs.ErrorMessage);
            }

            return new OperationResult();
        }

        public ElementDictionaryEntries LoadDictionary(Guid internalElementId)
        {
            // Loads the element by key, fills its dictionary through the dictionary entries
            // repository and returns that dictionary.
            var elm = IdentityService.Repository<IElementsRepository>().LoadByPrimaryKey(internalElementId);
            IdentityService.Repository<IElementDictionaryEntriesRepository>().LoadElementDictionaryToElement(elm);
            return elm.Dictionary;
        }

        public IList<ElementInfo> GetElementInfosWithFilter(FilterQuery filter)
        {
            return IdentityService.Repository<IElementsRepository>().GetElementInfos(filter);
        }

        public Element GetParentElement(Guid parentInternalElementID)
        {
            return IdentityService.Repository<IElementsRepository>().LoadByInternalElementID(parentInternalElementID);
        }

        /// <summary>
        /// Prices are written into the passed collection by the program event service; nothing is
        /// returned.
        /// </summary>
        public void GetElementPrices(ElementPriceInfoItems elementPriceInfos, DateTime referenceDate)
        {
            ProgramEventService.GetElementPrices(elementPriceInfos, referenceDate);
        }

        public Element LoadByElementID(string elementID)
        {
            return IdentityService.Repository<IElementsRepository>().LoadByElementID(elementID);
        }

        public Element LoadByInternalElementID(Guid internalElementID, DateTime? referenceDate)
        {
            return IdentityService.Repository<IElementsRepository>().LoadByInternalElementID(internalElementID);
        }

        public CoreErrorInfo SaveElementExternalDocument(ElementExternalDocument elementExternalDocument)
        {
            return IdentityService.Repository<IElementExternalDocumentsRepository>().Save(elementExternalDocument);
        }

        public CoreErrorInfo SaveElementExternalDocuments(IList<ElementExternalDocument> elementExternalDocuments)
        {
            return IdentityService.Repository<IElementExternalDocumentsRepository>().Save(elementExternalDocuments);
        }

        public IEnumerable<ElementExternalDocument> LoadElementExternalDocuments(Guid internalElementID)
        {
            return IdentityService.Repository<IElementExternalDocumentsRepository>().Load(internalElementID);
        }

        public ImageContainer LoadElementProductImage(Guid internalElementID)
        {
            // Returns null when there is no product image document or when its extension is not a
            // listed image type.
            var documents = IdentityService.Repository<IElementExternalDocumentsRepository>().LoadExternalDocumentForProductImage(internalElementID);

            if (documents == null)
                return null;

            return GetImageFromExternalDocument(documents);
        }

        private static ImageContainer GetImageFromExternalDocument(ElementExternalDocument externalDocument)
        {
            if (externalDocument == null)
                return null;

            var imageContainer = new ImageContainer
            {
                ImageData = externalDocument.ExternalDocument
            };
            // The extension is compared upper-cased with its leading dot, so .jpg and .JPEG both
            // map to Jpeg; an extension not listed, such as .TIFF, returns null rather than an
            // image of unknown type.
            switch (externalDocument.Extension.ToUpper())
            {
                case ".PNG": imageContainer.ImageFileType = ImageFileType.Png; break;
                case ".JPG":
                case ".JPEG": imageContainer.ImageFileType = ImageFileType.Jpeg; break;
                case ".GIF": imageContainer.ImageFileType = ImageFileType.Gif; break;
                case ".BMP": imageContainer.ImageFileType = ImageFileType.Bitmap; break;
                case ".ICO": imageContainer.ImageFileType = ImageFileType.Icon; break;
                case ".TIF": imageContainer.ImageFileType = ImageFileType.Tiff; break;
                case ".WMF":
                case ".EMF": imageContainer.ImageFileType = ImageFileType.Metafile; break;
                case ".SVG": imageContainer.ImageFileType = ImageFileType.Svg; break;
                default: return null;
            }

            return imageContainer;
        }

        /// <inheritdoc />
        public Guid? LoadInternalElementIDForElementID(string elementID)
        {
            var repo = IdentityService.Repository<IElementsRepository>();
            // Returns the first key the repository reports for the ElementID.
            return repo.GetPrimaryKeysByElementID(elementID).FirstOrDefault();
        }

        public CoreErrorInfo DeleteElements(IList<Guid> internalElementIDs)
        {
            return IdentityService.Repository<IElementsRepository>().DeleteElements(internalElementIDs);
        }

        public StammCalculationDataItem CreateElementCalculationData(CreateElementCalculationDataParameters createElementCalculationDataParameters)
        {
            // A new record starts with the requested validity range and the element's internal ID.
            var stammCalculationDataItem = new StammCalculationDataItem
            {
                ValidFrom = createElementCalculationDataParameters.ValidFrom,
                ValidTo = createElementCalculationDataParameters.ValidTo,
                InternalElementID = createElementCalculationDataParameters.Element.InternalElementID
            };

            // A copy keeps the supplied record ID when there is one and leaves ElementID unset; a
            // new record gets a fresh GUID from the database utility repository and the element's
            // ElementID.
            if (createElementCalculationDataParameters.IsCopy)
            {
                if (createElementCalculationDataParameters.ElementCalculationDataID.HasValue)
                    stammCalculationDataItem.ElementCalculationDataID = createElementCalculationDataParameters.ElementCalculationDataID.Value;
            }
            else
            {
                stammCalculationDataItem.ElementCalculationDataID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
                stammCalculationDataItem.ElementID = createElementCalculationDataParameters.Element.ElementID;
            }

            // One field is created per user-defined column. An initial value is matched by field
            // name ignoring case, so a value named price fills column PRICE; columns without a
            // match get a field whose value is not set.
            foreach (var calculationDataColumn in UserDefinedCalculationDataColumns)
            {
                var srcField = createElementCalculationDataParameters.InitalValues?.FirstOrDefault(x => String.Compare(x.FieldName, calculationDataColumn.ColumnName, true) == 0);

                var newField = srcField == null ?
                    new CalculationField(calculationDataColumn.ColumnName, calculationDataColumn.FieldDataType, null) :
                    new CalculationField(calculationDataColumn.ColumnName, calculationDataColumn.FieldDataType, null) { Value = srcField.Value };

                stammCalculationDataItem.CalculationFields.Add(newField.FieldName, newField);
            }

            var eventArgs = new InitializeNewElementCalculationDataArgs(createElementCalculationDataParameters.IsCopy) { Element = createElementCalculationDataParameters.Element, StammCalculationDataItem = stammCalculationDataItem };

            // The script hook receives the record and may change it; its return value and
            // arguments are discarded, so the record is returned even if the hook reports an
            // error.
            ProgramEventService.InitializeNewElementCalculationData(eventArgs, out var _);

            return stammCalculationDataItem;
        }

        /// <inheritdoc />
        public bool RepresentsBooleanValue(string fieldName)
        {
            return this._booleanRepresentatingProperties.Contains(fieldName);
        }

        public void NotifyCalculationDataTableStructureUpdated()
        {
            // Drops the cached column list so the next read of UserDefinedCalculationDataColumns
            // reloads it.
            _cachingService.GlobalData.Clear("ElementCalculationDataColumns");
        }

        public void NotifyElementsUpdated()
        {
            // Nothing is published when no element was saved since the last call.
            if (!ChangedInternalElementIDs.Any())
                return;

            // The event aggregator is optional; when it is null nothing is published but the
            // collected IDs are still cleared below.
            var eventArgs = new BusinessLayerElementChangedEventArgs(IdentityService.LoginUserID ?? Guid.Empty, ChangedInternalElementIDs);
            _eventAggregator?.GetEvent<BusinessLayerElementChangedEvent>().Publish(eventArgs);
            ChangedInternalElementIDs.Clear();
        }

        /// <summary>
        /// Applies an exclusive lock, a forced unlock or a release to one element for the current
        /// client, tracks nesting in the per-instance counter and persists the holder through Save.
        /// A missing element returns no error and null as the lock holder.
        /// </summary>
        public CoreErrorInfo SetLockOnElement(ILBUsersService lbUsersService, Guid internalElementID, LockingMode lockingMode, ClientDetails currentClientDetails, out Guid? lockedByUserID)
        {
            var element = IdentityService.Repository<IElementsRepository>().LoadByPrimaryKey(internalElementID);
            if (element == null)
            {
                lockedByUserID = null;
                return null;
            }

            var loginUserID = IdentityService.LoginUserID;


            // Preset to the stored holder so a validation failure below still tells the caller who
            // holds the lock.
            lockedByUserID = element.LockedByUserID;

            var currentLBUser = lbUsersService.GetCurrentLBUser();
            var members = lbUsersService.GetMembersOfOwnUsergroups(currentLBUser.UserID);

            // The client is identified by process ID and host name joined with a pipe, such as
            // 4711|HOST1; this string is matched against SYS_LOG entries and passed along when the
            // section is unlocked.
            var additionalLockingInformation = $"{currentClientDetails.ProcessId}|{currentClientDetails.HostName}";

            if (lockingMode == LockingMode.ExclusiveLock)
            {
                if (!_serverValidator.ValidatePrerequisitesLockElement(element, currentLBUser, members, currentClientDetails, out var message, out var reducedMessage))
                {
                    return new CoreErrorInfo(new BusinessLayerException(message)) { Tag = reducedMessage };
                }

                using (var db = _dbFactory.Create())
                {
                    // Collects the IDs of elements whose LockElement log entry names this same
                    // client, compared case-insensitively; each DATA_1 value is parsed with new
                    // Guid, so it must be a GUID string.
                    var lockedElementIDs = db.SYS_LOG
                        .Where(item => string.Equals(item.EVENT.ToUpper(), LockSectionType.LockElement.ToString().ToUpper())
                                       && string.Equals(item.DATA_2.ToUpper(), additionalLockingInformation.ToUpper()))
                        ?.Select(item => item.DATA_1)
                        .ToList();

                    var lockedBySysLog = new List<Guid>();
                    lockedElementIDs.ForEach(item => lockedBySysLog.Add(new Guid(item)));
                    // The element being locked is excluded and every other element held by this
                    // client is force-unlocked by a recursive call, so taking a new lock releases
                    // the client's earlier ones.
                    lockedBySysLog.Remove(internalElementID);
                    lockedBySysLog.ForEach(item => SetLockOnElement(lbUsersService, item, LockingMode.ForceUnlock, currentClientDetails, out _));
                }
            }
            else
            {
                if (!_serverValidator.ValidatePrerequisitesRemoveLockOnElement(element, currentLBUser, members, out var message))
                {
                    return new CoreErrorInfo(new BusinessLayerException(message));
                }
            }

            // Example: two ExclusiveLock calls raise the counter to 2; a release in any mode other
            // than RemoveLock and ForceUnlock finds 2, keeps the lock and lowers it to 1; a second
            // such release finds 1, unlocks the section, clears LockedByUserID and lowers it to 0,
            // which removes the entry.
            var lockCounter = this.GetLockCounter(internalElementID);

            if (lockingMode == LockingMode.ExclusiveLock)
            {
                element.LockedByUserID = loginUserID;
                ++lockCounter;
            }
            else if (lockingMode == LockingMode.ForceUnlock)
            {
                // ForceUnlock clears the holder with no holder check at this point and resets the
                // nesting count.
                element.LockedByUserID = null;
                lockCounter = 0;
            }
            else
            {
                // The section is unlocked only if the login user holds the lock and this is the
                // last nested level or RemoveLock was requested; RemoveLock then also resets the
                // counter to zero.
                if ((lockCounter == 1 || lockingMode == LockingMode.RemoveLock) && element.LockedByUserID == loginUserID)
                {
                    DACService.UnlockSection(IdentityService, LockSectionType.LockElement, element.InternalElementID, IdentityService.LoginUserID ?? Guid.Empty, additionalLockingInformation);
                    element.LockedByUserID = null;
                }
                --lockCounter;
                if (lockingMode == LockingMode.RemoveLock) lockCounter = 0;
            }

            lockedByUserID = element.LockedByUserID;

            // The counter is stored before saving; Save validates the element as modified and
            // records its ID for NotifyElementsUpdated, and its error info is what this method
            // returns.
            this.SetLockCounter(internalElementID, lockCounter);

            return Save(element).ErrorInfo;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns 0 for elements without an entry, creating the dictionary on first use.
        /// </summary>
        private int GetLockCounter(Guid internalElementID)
        {
            if (_elementLockCounters == null) _elementLockCounters = new Dictionary<Guid, int>();

            if (!_elementLockCounters.ContainsKey(internalElementID)) return 0;

            return _elementLockCounters[internalElementID];
        }

        /// <summary>
        /// A new key is added with the given value even when it is zero or less; an existing key is
        /// removed once the value falls to zero or below and overwritten otherwise.
        /// </summary>
        private void SetLockCounter(Guid internalElementID, int value)
        {
            if (_elementLockCounters == null) _elementLockCounters = new Dictionary<Guid, int>();

            if (!_elementLockCounters.ContainsKey(internalElementID))
            {
                _elementLockCounters.Add(internalElementID, value);
            }
            else
            {
                if (value <= 0)
                    _elementLockCounters.Remove(internalElementID);
                else
                    _elementLockCounters[internalElementID] = value;
            }
        }

        /// <summary>
        /// Returns the element IDs, as strings, whose texts in the filter's language and text type
        /// contain TextSearch, or null after a logged error. In the Aspose modes a full-text index
        /// is used when available; otherwise texts are loaded page by page and searched in parallel
        /// in memory.
        /// </summary>
        private List<string> FindMatchingElements(FilterElement filter)
        {
            try
            {
                // The generator mode setting is parsed by enum name; a value that does not parse
                // throws and ends in the null result.
                var mode = Enum.Parse<DocumentGeneratorMode>(_sysSettingsService.GetParameterValue(SysSettingsParameter.DocumentGeneratorMode));

                // RTD takes the Aspose path only if the validator, cast to IClientValidator,
                // allows feature previews; RTDDebug always does; every other mode searches TX Text
                // Control data.
                var isAspose = mode switch
                {
                    DocumentGeneratorMode.RTD => ((IClientValidator)_serverValidator).ValidateCanUseFeaturePreviews(out _),
                    DocumentGeneratorMode.RTDDebug => true,
                    _ => false
                };

                // If the full text indices is available we
                // use it instead of our aspose solution.
                if (isAspose)
                {
                    // Both the index check and the search report errors as returned values; any
                    // error or missing index falls through to the in-memory scan, and only a
                    // failed search logs a warning.
                    var (fulltextNotAvailableError, fullTextIsAvailable) = _fullTextSearchManager.IsIndexAvailable(BuiltInFullTextTable.ElementText);
                    if (fulltextNotAvailableError == null && fullTextIsAvailable)
                    {
                        var (fullTextSearchError, foundElementIDs) = _fullTextSearchManager.SearchElementTexts(
                            filter.TextSearch,
                            filter.Language,
                            filter.TextElementType
                        );

                        if (fullTextSearchError == null) return foundElementIDs.Select(x => x.ToString()).ToList();
                        _logger.Warn("Full-text search failed, falling back to Aspose in-memory search: " + fullTextSearchError.ShortMessage);
                    }
                }

                // A ConcurrentBag collects matches because many tasks add to it at once; an
                // element with several matching texts appears several times.
                var tasks = new List<Task>();
                var matches = new ConcurrentBag<Guid>();
                const int pageSize = 100;
                using var db = _dbFactory.Create();
                // The page count comes from the unfiltered STAMM_TEXT row count: 250 rows give 250
                // / 100 + 1 = 3 pages at offsets 0, 100 and 200, and 200 rows also give 3, the
                // last one empty.
                var iterations = db.STAMM_TEXT.Count() / pageSize + 1;
                for (var i = 0; i < iterations; i++)
                {
                    // The busy indicator is set again for every page scheduled; the finally block
                    // turns it off.
                    _clientCommunicationService.SetBusyIndicator(new BusyIndicatorState
                    {
                        IsBusy = true,
                        IsTopMost = true,
                        Text = "Searching"
                    }, false);

                    // The loop variable is copied because all closures would otherwise share the
                    // single i of the for loop and could read a later value.
                    var position = i;
                    tasks.Add(Task.Run(async () =>
                    {
                        // Each page task opens its own context, since an Entity Framework context
                        // is not meant for concurrent use.
                        await using var ctx = _dbFactory.Create();
                        var currentlyLoaded = position * pageSize;
                        // Aspose path: ElementText rows are ordered by ID so Skip and Take page
                        // over a fixed order, and document bytes are attached by
                        // LoadRelatedDocumentData before matching.
                        if (isAspose)
                        {
                            var stammTexte = await ctx.ElementText
                                .AsNoTracking()
                                .Where(x => x.Language == filter.Language && x.TextType == filter.TextElementType)
                                .OrderBy(x => x.ElementTextID)
                                .Skip(currentlyLoaded)
                                .Take(pageSize)
                                .ToListAsync();

                            ctx.LoadRelatedDocumentData(stammTexte);

                            var matchingTasks = new List<Task>();
                            foreach (var text in stammTexte)
                            {
                                var task = Task.Run(() =>
                                {
                                    if (!DocumentHelpers.MatchesInAspose(text.Data?.Bytes, filter.TextSearch, filter.CaseSensitive))
                                        return;
                                    matches.Add(text.ElementID);
                                });

                                matchingTasks.Add(task);
                            }

                            // Each page task waits for its item tasks before it completes, so the
                            // outer WaitAll covers every item.
                            Task.WaitAll(matchingTasks.ToArray());
                        }
                        else
                        {
                            // TX Text Control path: the same paging over STAMM_TEXT; texts without
                            // a STAMM_BASE_ID are skipped, and the compressed flag is passed to
                            // the matcher together with the stored data.
                            var stammTexte = await ctx.STAMM_TEXT
                                .AsNoTracking()
                                .Where(x => x.SPRACHE == filter.Language && x.TBSART == filter.TextElementType)
                                .OrderBy(x => x.STAMM_TEXT_ID)
                                .Skip(currentlyLoaded)
                                .Take(pageSize)
                                .ToListAsync();

                            var matchingTasks = new List<Task>();
                            foreach (var text in stammTexte)
                            {
                                var task = Task.Run(() =>
                                {
                                    if (!text.STAMM_BASE_ID.HasValue || !DocumentHelpers.MatchesInTextControl(text.FILEDATA, text.COMPRESSED, filter.TextSearch, filter.CaseSensitive))
                                        return;

                                    matches.Add(text.STAMM_BASE_ID.Value);
                                });

                                matchingTasks.Add(task);
                            }

                            Task.WaitAll(matchingTasks.ToArray());
                        }
                    }));
                }

                Task.WaitAll(tasks.ToArray());

                // GUIDs are turned into strings for GetFullTextFilterWhere.
                return matches.Select(x => x.ToString()).ToList();
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return null;
            }
            finally
            {
                // Runs on success, fallback and error alike, clearing the indicator even when the
                // full-text path returned before it was set.
                _clientCommunicationService.SetBusyIndicator(new BusyIndicatorState
                {
                    IsBusy = false,
                    IsTopMost = false
                }, false);
            }
        }

        /// <summary>
        /// Builds the SQL condition restricting results to the given element IDs. Each ID becomes a
        /// Unicode literal with single quotes doubled, so ["a'b", "c"] gives (_main."STAMM_BASE_ID"
        /// in (N'a''b', N'c')); a null ID becomes N''.
        /// </summary>
        private string GetFullTextFilterWhere(List<string> matches)
        {
            var text = string.Join(", ", matches.Select(m => $"N'{m?.Replace("'", "''")}'"));

            // An empty list would leave IN () empty, which is not valid SQL, so one fixed GUID
            // literal is used instead.
            if (text.IsNullOrEmpty())
                text = "N'00000000-0000-0000-0000-000000000000'";

            return $"(_main.\"STAMM_BASE_ID\" in ({text}))";
        }

        /// <summary>
        /// Appends one info to the element's cached list, creating the list on first add; both
        /// steps run under the dictionary lock.
        /// </summary>
        private void AddBaseLocalAttributeInfoToCache(Guid internalElementId, BaseLocalAttributeInfo localAttributeInfo)
        {
            var cache = BaseLocalAttributeInfosCache;
            lock (cache)
            {
                cache.TryAdd(internalElementId, new BaseLocalAttributeInfos());
                cache[internalElementId].Add(localAttributeInfo);
            }
        }

        /// <summary>
        /// Removes the first cached info with the given attribute name for the element, if the
        /// element has an entry, so re-adding replaces rather than duplicates that name.
        /// </summary>
        private void RemoveBaseLocalAttributeInfoFromCache(Guid internalElementId, string attributeName)
        {
            lock (BaseLocalAttributeInfosCache)
            {
                if (!BaseLocalAttributeInfosCache.ContainsKey(internalElementId)) 
                    return;

                var attributeInfos = BaseLocalAttributeInfosCache[internalElementId];
                var existingAttributeInfo = attributeInfos.Find(item => item.AttributeName == attributeName);
                if (existingAttributeInfo != null)
                {
                    attributeInfos.Remove(existingAttributeInfo);
                }
            }
        }

        /// <inheritdoc />
        public BaseLocalAttributeInfos GetElementBaseLocalAttributeInfos(Guid internalElementId, string language)
        {
            // A cached entry, even an empty one, is returned directly, whatever language it was
            // built in, since the language is not part of the key; otherwise values are loaded in
            // the given language and BuildLocalAttributeInfos fills the cache as a side effect.
            if (BaseLocalAttributeInfosCache?.ContainsKey(internalElementId) == true)
                return BaseLocalAttributeInfosCache[internalElementId]; 
                
            var elementAttributeValues = this.GetElementAttributeValues(internalElementId, language);

            return BuildLocalAttributeInfos(elementAttributeValues, internalElementId);            
        }

        /// <summary>
        /// Returns one flat list of infos for all requested elements: cached elements first in
        /// request order, then the uncached ones in the order the repository returns them; nothing
        /// groups them per element.
        /// </summary>
        public BaseLocalAttributeInfos GetElementBaseLocalAttributeInfosForElements(IEnumerable<Guid> internalElementIds, string language)
        {
            var result = new BaseLocalAttributeInfos();
            var internalElementIdsToFetch = new List<Guid>();
            
            // Build from cached values.
            foreach (var internalElementId in internalElementIds)
            {
                // Misses are collected and fetched together with one repository call below.
                if (!BaseLocalAttributeInfosCache.ContainsKey(internalElementId))
                {
                    internalElementIdsToFetch.Add(internalElementId);
                    continue;
                }

                result.AddRange(BaseLocalAttributeInfosCache[internalElementId]);
            }

            // Build from non-cached values.
            if(internalElementIdsToFetch.Count > 0)
            {
                // The setting is read once for the whole batch.
                var repo = IdentityService.Repository<IElementsRepository>();
                var editValuesForAllLanguages = _sysSettingsService.GetParameterValue(SysSettingsParameter.EDIT_VALUE_ITEM_FOR_ALL_LANGUAGES);

                foreach (var (internalElementId, attributeValues) in repo.GetElementAttributeValuesForElements(internalElementIdsToFetch, language, editValuesForAllLanguages))
                {
                    result.AddRange(BuildLocalAttributeInfos(attributeValues, internalElementId));
                }
            }            

            return result;
        }

        /// <summary>
        /// Maps each configuration item of the proposal, by ComponentID, to the local attribute
        /// infos of its element. The cache is used only if every item's element is cached;
        /// otherwise everything is rebuilt from one repository query.
        /// </summary>
        public IDictionary<Guid, BaseLocalAttributeInfos> GetElementBaseLocalAttributeInfosByProposal(Guid internalProposalID, string language, string defaultLanguage)
        {
            var dictionary = new Dictionary<Guid, BaseLocalAttributeInfos>();

            using var db = this._dbFactory.Create();
            // ToDictionary throws if two configuration items share a ComponentID.
            var componentAndElements = db.ConfigurationItem.AsNoTracking().Where(e => e.InternalProposalID == internalProposalID).ToDictionary(x => x.ComponentID, e => e.InternalElementID);

            bool cacheHasAllConfItems = true;
            foreach (var cai in componentAndElements)
            {
                Guid componentID = cai.Value.Value;
                if (BaseLocalAttributeInfosCache.ContainsKey(componentID))
                {
                    dictionary.Add(cai.Key, BaseLocalAttributeInfosCache[componentID]);
                }
                else
                {
                    // At least one item of the choices was not found in the cache
                    cacheHasAllConfItems = false;
                    break; //exit for each loop
                }
            }

            // All elements cached: the dictionary built from the cache is returned without a
            // query.
            if (cacheHasAllConfItems) return dictionary;

            var result = IdentityService.Repository<IElementsRepository>().GetElementAttributeValuesByProposal(internalProposalID, language, defaultLanguage);
            // The partly filled dictionary is discarded and rebuilt only for returned components
            // that belong to this proposal.
            dictionary.Clear();
            foreach (var (key, value) in result)
            {
                if (componentAndElements.TryGetValue(key, out Guid? elmid))
                {
                    dictionary.Add(key, this.BuildLocalAttributeInfos(value, elmid.Value));
                }
            }

            // Elements that got no cache entry from BuildLocalAttributeInfos are stored with an
            // empty list, so the next call for this proposal can be answered from the cache.
            lock (BaseLocalAttributeInfosCache)
            {
                foreach (var elementID in componentAndElements.Values.Where(elementID => !this.BaseLocalAttributeInfosCache.ContainsKey(elementID.Value)))
                {
                    this.BaseLocalAttributeInfosCache.Add(elementID.Value, new BaseLocalAttributeInfos());
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Works like the proposal variant, but the component-to-element map comes from the caller;
        /// components that share an element reuse the same cached list.
        /// </summary>
        public IDictionary<Guid, BaseLocalAttributeInfos> GetElementBaseLocalAttributeInfosByConfigurationItems(Guid internalProposalID, string language, string defaultLanguage, IDictionary<Guid, Guid> componentAndElementIDs)
        {
            var dictionary = new Dictionary<Guid, BaseLocalAttributeInfos>();

            // Distinct IDs avoid checking or fetching the same element twice when several
            // components use it.
            var elementIDs = componentAndElementIDs.Values.Distinct().ToList();
            var cacheHasAllElements = true;
            foreach (var elementID in elementIDs)
            {
                if (!BaseLocalAttributeInfosCache.ContainsKey(elementID))
                {
                    cacheHasAllElements = false;
                    break; // At least one item of the choices was not found in the cache
                }
            }

            if (cacheHasAllElements)
            {
                foreach (var cai in componentAndElementIDs)
                {
                    var elementID = cai.Value;
                    dictionary.Add(cai.Key, BaseLocalAttributeInfosCache[elementID]);
                }
                return dictionary;
            }

            var repo = IdentityService.Repository<IElementsRepository>();
            var componentIds = componentAndElementIDs.Keys.ToList();

            // One repository call for all components and elements; results whose component is not
            // in the supplied map are ignored.
            foreach (var (componentID, attributeValues) in repo.GetElementAttributeValuesByConfigurationItems(internalProposalID, language, defaultLanguage, componentIds, elementIDs))
            {
                if (componentAndElementIDs.TryGetValue(componentID, out var elementID))
                {
                    dictionary.Add(componentID, BuildLocalAttributeInfos(attributeValues, elementID));
                }
            }

            // As in the proposal variant, elements left without an entry are cached as empty
            // lists.
            lock (BaseLocalAttributeInfosCache)
            {
                foreach (var elementID in elementIDs.Where(elementID => !BaseLocalAttributeInfosCache.ContainsKey(elementID)))
                {
                    BaseLocalAttributeInfosCache.Add(elementID, new BaseLocalAttributeInfos());
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Copies one attribute value into a local attribute info; a missing Unit becomes -1 and a
        /// missing OutputLevel its type default.
        /// </summary>
        private BaseLocalAttributeInfo Assign(ElementAttributeValue elementAttributeValue)
        {
            var localAttributeInfo = new BaseLocalAttributeInfo
            {
                LocalAttributeId = elementAttributeValue.LocalAttributeID,
                AttributeName = elementAttributeValue.AttributeName,
                Description = elementAttributeValue.Description,
                AttributeType = elementAttributeValue.AttributeType,
                RangeFrom = elementAttributeValue.RangeFrom,
                RangeTo = elementAttributeValue.RangeTo,
                RangeValues = elementAttributeValue.RangeValues,
                BaseDataValue = elementAttributeValue.Value,
                Unit = elementAttributeValue.Unit ?? -1,
                IsViewOnly = elementAttributeValue.IsViewOnly,
                OutputLevel = elementAttributeValue.OutputLevel ?? default,
                Class = elementAttributeValue.Class,
                LocalAttributeValueID = elementAttributeValue.LocalAttributeValueID
            };

            localAttributeInfo.Mask = !string.IsNullOrEmpty(elementAttributeValue.Mask) ? elementAttributeValue.Mask : (localAttributeInfo.AttributeType is "I" or "R" ? "n" : string.Empty);

            // Add empty value to list, if no given.
            if (localAttributeInfo.AttributeType == "S")
            {
                // For type S an option with empty value and description is put first, unless some
                // option already has an empty description.
                if (localAttributeInfo.RangeValues.Any(item => item.Description == string.Empty) == false)
                {
                    var emptyRangeValue = new ElementRangeValue { Value = string.Empty, Description = string.Empty };
                    localAttributeInfo.RangeValues.Insert(0, emptyRangeValue);
                }
            }
            return localAttributeInfo;
        }

        /// <summary>
        /// Turns attribute values into infos and updates the shared cache as it goes. An element
        /// with no values is cached with the returned empty list itself; otherwise each info
        /// replaces the same-named one in a separate cached list, and attributes cached earlier
        /// under other names stay there.
        /// </summary>
        private BaseLocalAttributeInfos BuildLocalAttributeInfos(ElementAttributeValues elementAttributeValues, Guid internalElementId)
        {
            var baseLocalAttributeInfos = new BaseLocalAttributeInfos();
            if (!elementAttributeValues.Any())
            {
                lock (BaseLocalAttributeInfosCache)
                {
                    BaseLocalAttributeInfosCache.TryAdd(internalElementId, baseLocalAttributeInfos);
                }
            }

            foreach (var item in elementAttributeValues)
            {
                var localAttributeInfo = this.Assign(item);
                baseLocalAttributeInfos.Add(localAttributeInfo);

                RemoveBaseLocalAttributeInfoFromCache(internalElementId, localAttributeInfo.AttributeName);
                AddBaseLocalAttributeInfoToCache(internalElementId, localAttributeInfo);
            }

            return baseLocalAttributeInfos;
        }

        #endregion
    }
}
