/*
 * Serves the system view settings: it loads a module's view columns and resolves substitution
 * terms in their header texts, lists a header's view reference names, and loads, saves and deletes
 * view schemas through repositories. Saving a schema also creates and stores an initial set of
 * views for it, with at least one for every ModuleName value. Column templates get their
 * description in the login language from the custom localisation tables, and a filtered, sorted
 * subset of them serves as filter relation items. Database reads use short-lived contexts from the
 * factory, and per-session state is kept in the caching service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Dto;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Extensions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;

using FieldDataType = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType;
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews
{
    using SystemViews = global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.SystemViews;

    public partial class SystemViewsService : ServiceBase, ISystemViewsService
    {
        /// <summary>
        /// Loads the data access assembly by name on first read and keeps all of its types in
        /// _globalTypes, so later reads reuse that list instead of reflecting again.
        /// </summary>
        private List<Type> GlobalTypes
        {
            get
            {
                return _globalTypes ??= [.. System
                    .Reflection.Assembly.Load("ZENSANIA.LeegooBuilder.Server.DataAccess.Core")
                    .GetTypes()];
            }
        }

        /// <summary>
        /// Evaluated on each access, so every read asks the sys codes service for the cache of the
        /// login language.
        /// </summary>
        private SysCodes SysCodesCache => _sysCodesService.GetSysCodesCacheLoginLanguage();

        /// <summary>
        /// Session-scoped map from module to names, kept in the session data under a fixed key; on
        /// the first read of a session an empty dictionary is created and stored, so callers never
        /// get null.
        /// </summary>
        private Dictionary<ModuleName, List<string>> ChangedSystemViewHeaderModuleNames
        {
            get
            {
                var moduleNames = _cachingService
                    .SessionData
                    .Get<Dictionary<ModuleName, List<string>>>("ChangedSystemViewHeaderModuleNames", null);
                if (moduleNames == null)
                {
                    moduleNames = new Dictionary<ModuleName, List<string>>();
                    _cachingService
                        .SessionData
                        .Store("ChangedSystemViewHeaderModuleNames", moduleNames);
                }

                return moduleNames;
            }
        }

        private IClientCommunicationService Client { get; }

        public SystemViewsService(
            IProposalService proposalService,
            ISysCodesService sysCodesService,
            IClientCommunicationService client,
            IIdentityService identityService,
            LeegooContextFactory dbFactory,
            ICachingService cachingService,
            ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax,
            ITranslatorService translatorService,
            InstructionProcessor instructionProcessor)
            : base(identityService)
        {
            // The NLog logger is named after this class; every catch block below writes the
            // exception to it before turning it into an Error result.
            _logger = LogManager.GetCurrentClassLogger();
            _proposalService = proposalService;
            _sysCodesService = sysCodesService;
            Client = client;
            _dbFactory = dbFactory;
            _cachingService = cachingService;
            _checkSubstitutionFieldSyntax = checkSubstitutionFieldSyntax;
            _translatorService = translatorService;
            _instructionProcessor = instructionProcessor;
        }

        /// <summary>
        /// Loads the columns through LoadViewColumnsAsync and, only when a proposal id is given and
        /// columns were found, rewrites each column's HeaderText in place with its substitution
        /// terms resolved for that proposal. A load error is logged and passed back unchanged, and
        /// any exception becomes an Error result instead of propagating.
        /// </summary>
        public async Task<Result<ApplyQueryResult<List<IViewColumnDefinition>>>>
            LoadViewColumnsAndSolveSubstitutionsAsync(LoadViewColumnsAndSolveSubstitutionsParameter parameter)
        {
            try
            {
                var loadColumnsR = await LoadViewColumnsAsync(parameter);
                if (loadColumnsR is Error<ApplyQueryResult<List<IViewColumnDefinition>>> error)
                {
                    _logger.Error(error);
                    return error;
                }

                // The outer Value is the ApplyQueryResult and the inner Value its column list; an
                // empty list skips substitution entirely.
                if (loadColumnsR.Value.Value.HasItems())
                {
                    if (parameter.ProposalId.HasValue)
                    {
                        foreach (var rModels in loadColumnsR.Value.Value)
                        {
                            rModels.HeaderText = await SubstituteAsync(rModels.HeaderText,
                                parameter.ProposalId.Value);
                        }
                    }
                }

                return loadColumnsR;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<ApplyQueryResult<List<IViewColumnDefinition>>>(ex);
            }
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. Each regex match yields an instruction
        /// from its first group, which is solved for the proposal; only a TextResult changes the
        /// text, so terms that fail to parse, solve to an error or give another result type stay as
        /// written.
        /// </summary>
        private Task<string> SubstituteAsync(string inputText, Guid proposalId)
        {
            // The matches come from the original text, so the replacements made inside the loop do
            // not shift or alter the matches still to be visited.
            foreach (Match match in RegexHelper.SubstitutionTermRegex().Matches(inputText))
            {
                ProcessingResult substitutionResult;
                var instructionString = match.Groups[1].Value;

                // Instructions starting with Proposal., Project. or ConfigurationItem. are read as
                // property paths; everything else must parse as an attribute expression.
                if (instructionString.StartsWith("Proposal.")
                    || instructionString.StartsWith("Project.")
                    || instructionString.StartsWith("ConfigurationItem."))
                {
                    var instruction = new PropertyInstruction { Data = instructionString };
                    substitutionResult = _instructionProcessor.Solve(instruction, proposalId);
                }
                else
                {
                    var attributeExpressionResult = AttributeExpressionParser.Parse(instructionString);

                    // Enum.TryParse is case-sensitive and also accepts numeric strings, so an
                    // output mode that names no OutputMode member skips the term.
                    if (attributeExpressionResult is Error<AttributeExpression>
                        || !Enum.TryParse(attributeExpressionResult.Value.OutputMode,
                            out OutputMode trueOutputMode))
                    {
                        continue;
                    }

                    var instruction = new AttributeInstruction
                    {
                        Configurator = attributeExpressionResult.Value.Configurator,
                        Attribute = attributeExpressionResult.Value.Attribute,
                        Property = attributeExpressionResult.Value.Property,
                        OutputMode = trueOutputMode
                    };
                    substitutionResult = _instructionProcessor.Solve(instruction, proposalId);
                }

                if (substitutionResult is ErrorResult)
                {
                    continue;
                }

                if (substitutionResult is TextResult textResult)
                {
                    var matchString = match.ToString();
                    // Replace swaps every occurrence of the matched term at once; a later match of
                    // the same term then finds nothing left to replace, which leaves the text
                    // unchanged.
                    inputText = inputText.Replace(matchString, textResult.Text);
                }

            }

            return Task.FromResult(inputText);
        }

        public Result<List<string>> LoadViewNames(LoadViewNamesParameter parameter)
        {
            // Blocking wrapper for synchronous callers; it has the same results and error handling
            // as LoadViewNamesAsync.
            return SynchronousAsyncRunner.Run(async () => await LoadViewNamesAsync(parameter));
        }

        /// <summary>
        /// Returns the distinct, non-empty reference names of the module's views in one view
        /// header. The header comes from the parameter, picking the web or the classic id by
        /// UseWebView, and otherwise from the login user's stored setting of the same kind.
        /// </summary>
        public async Task<Result<List<string>>> LoadViewNamesAsync(LoadViewNamesParameter parameter)
        {
            try
            {
                List<string> viewNames;
                await using (var db = _dbFactory.Create())
                {
                    var systemViewHeaderId = parameter.UseWebView
                        ? parameter.SystemViewWebHeaderId
                        : parameter.SystemViewHeaderId;

                    // Falls back to the user record only when the parameter carries no id; if no
                    // user row matches, the id stays null and the query filters on a null header.
                    if (!systemViewHeaderId.HasValue)
                    {
                        var currentUser = await db.LBUser
                            .AsNoTracking()
                            .FirstOrDefaultAsync(x => x.UserID == IdentityService.LoginUserID);

                        systemViewHeaderId = parameter.UseWebView
                            ? currentUser?.SystemViewWebHeaderID
                            : currentUser?.SystemViewHeaderID;
                    }

                    // Compares the stored module name with the enum's ToString text; empty and
                    // null reference names are dropped before Distinct.
                    viewNames = await db.SystemViewItem
                        .AsNoTracking()
                        .Where(x => x.SystemViewHeaderID == systemViewHeaderId &&
                                    x.ModuleName == parameter.ModuleName.ToString() &&
                                    x.ReferenceName != null &&
                                    x.ReferenceName != "")
                        .Select(x => x.ReferenceName)
                        .Distinct()
                        .ToListAsync();
                }

                return new Ok<List<string>>(viewNames);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<List<string>>(ex);
            }
        }

        public SystemViewSchemas LoadSystemViewSchemaHeaders()
        {
            // Passes straight through to the schema repository, which does the loading.
            return IdentityService.Repository<ISystemViewSchemasRepository>().LoadSystemViewSchemaHeaders();
        }

        public SystemViewSchemas LoadSystemViewSchemaHeaders(ViewSchemaTypes type)
        {
            // The schema type is handed to the repository as its enum name text.
            return IdentityService.Repository<ISystemViewSchemasRepository>().LoadSystemViewSchemaHeaders(type.ToString());
        }

        public SystemViewSchema NewSystemViewSchema()
        {
            return IdentityService.Repository<ISystemViewSchemasRepository>().NewSystemViewSchema();
        }

        /// <summary>
        /// Saves the schema first, then builds and saves its initial views, and returns the error
        /// info of the schema save.
        /// </summary>
        public CoreErrorInfo SaveSystemViewSchema(SystemViewSchema item)
        {
            var err = IdentityService.Repository<ISystemViewSchemasRepository>().Save(item);
            // Modules with their own reference names; ConfigurationEditor gets two views, told
            // apart by reference numbers 0 and 1.
            var initialSystemViews = new SystemViews
            {
                CreateInitialSystemView(0, ModuleName.CalculationEditor, "Calculation Data"),
                CreateInitialSystemView(0, ModuleName.ProjectSelection, "ProjectSelection"),
                CreateInitialSystemView(0, ModuleName.ConfigurationEditor, "Configuration"),
                CreateInitialSystemView(1, ModuleName.ConfigurationEditor, "SourceConfiguration"),
                CreateInitialSystemView(0, ModuleName.Configurator, "Configurator"),
                CreateInitialSystemView(0, ModuleName.PriceListEditor, "PriceList"),
                CreateInitialSystemView(0, ModuleName.ProjectList, "ProjectList"),
                CreateInitialSystemView(0, ModuleName.ProposalList, "ProposalList")
            };

            // Every other module gets one view named after its module text with reference number
            // 0. The exclusions must match the list above, or a module would get a second initial
            // view.
            Enum.GetValues<ModuleName>()
                .Where(moduleName => moduleName != ModuleName.CalculationEditor &&
                                     moduleName != ModuleName.ProjectSelection &&
                                     moduleName != ModuleName.ConfigurationEditor &&
                                     moduleName != ModuleName.Configurator &&
                                     moduleName != ModuleName.PriceListEditor &&
                                     moduleName != ModuleName.ProjectList &&
                                     moduleName != ModuleName.ProposalList)
                .ToList()
                .ForEach(moduleName =>
                {
                    var systemView = CreateInitialSystemView(0, moduleName);
                    initialSystemViews.Add(systemView);
                });

            SaveSystemViews(initialSystemViews);
            return err;

            // An initial view of the new schema: a view of the module without columns, under the given name (else the
            // module's name), so the module shows its default columns until the user arranges the view.
            SystemView CreateInitialSystemView(int referenceNumber, ModuleName moduleName, string viewName = null)
            {
                var moduleNameText = CommonUtils.EnumToString(moduleName);
                // Uses the SystemViewHeaderID of the schema item captured from the enclosing
                // method, so each view belongs to the schema just saved.
                return IdentityService.Repository<ISystemViewsRepository>().NewSystemView(item.SystemViewHeaderID, new ViewItem
                {
                    ModuleName = moduleNameText,
                    ReferenceName = viewName ?? moduleNameText,
                    ReferenceNumber = referenceNumber
                });
            }
        }

        public CoreErrorInfo DeleteSystemViewSchema(Guid id)
        {
            var repo = IdentityService.Repository<ISystemViewSchemasRepository>();
            // Deletes by key through the repository and returns its error info unchanged.
            return repo.DeleteByPrimaryKey(id);
        }

        public SystemViews LoadSystemViewsByHeaderID(Guid headerID)
        {
            var repo = IdentityService.Repository<ISystemViewsRepository>();
            {
                // The inner braces only form a block; the repository result is returned as it is.
                return repo.LoadByHeaderID(headerID);
            }
        }

        /// <summary>
        /// Get all column templates of a module name with their descriptions in the login language
        /// </summary>
        public IList<SystemViewColumnTemplateItem> GetSystemViewColumnTemplates(string moduleName)
        {
            var items = IdentityService.Repository<ISystemViewColumnTemplateItemsRepository>().GetColumnTemplates(moduleName);
            // Collects the term ids first so the localisations can be fetched in one query.
            var termIds = items.Select(x => x.GetTermID()).ToList();
            using var db = _dbFactory.Create();
            // Only terms with an entry in the login language are loaded, each mapped to its first
            // such entry; ToDictionary throws if two records share a TERM_ID.
            var localisations = db.SYS_CUSTOMLOCALISATIONKP
                .AsNoTracking()
                .Include(x => x.SYS_CUSTOMLOCALISATION)
                .Where(x => termIds.Contains(x.TERM_ID) && x.SYS_CUSTOMLOCALISATION.Any(y => y.SPRACHE == IdentityService.LoginLanguage))
                .ToDictionary(x => x.TERM_ID, x => x.SYS_CUSTOMLOCALISATION.First(y => y.SPRACHE == IdentityService.LoginLanguage));

            foreach (var template in items)
            {
                // Templates without a login-language entry get an empty description rather than
                // null.
                template.CurrentDescription = localisations.TryGetValue(template.GetTermID(), out var localisation) 
                    ? localisation.TERM 
                    : string.Empty;

                // A template becomes view-only when any entry of ReadOnlyFields occurs anywhere in
                // its property path as a substring, not only as a whole path.
                if (ReadOnlyFields.Any(field => template.PropertyPath.Contains(field)))
                {
                    template.IsViewOnly = 1;
                }
            }

            return items;
        }

        /// <summary>
        /// Selects the calculation editor column templates usable as filter relations: decimal data
        /// columns, configuration item sys code columns, and decimal class and item property
        /// columns, with category numbers 1, 6 and 3.
        /// </summary>
        public IEnumerable<SystemViewColumnTemplateItem> GetAvailableFilterRelationItems()
        {
            var dynamicColumns = GetSystemViewColumnTemplates(ModuleName.CalculationEditor.EnumToString());
            var availableColumns = new List<SystemViewColumnTemplateItem>();
            const int dataColumnsCat = 1;
            const int propertyClassCategory = 6;
            const int propertyItemCategory = 3;

            // Append decimal data columns and configuration item sys code columns
            availableColumns.AddRange(dynamicColumns.Where(item => item.FieldCategory == dataColumnsCat && item.FieldDataType == FieldDataType.Decimal
                                                                   || _sysCodesService.RepresentsSysCode(SysCodePropertyCategory.ConfigItem, item.FieldName, out _, out _)));
            // Append Class columns
            availableColumns.AddRange(dynamicColumns.Where(item => item.FieldCategory == propertyClassCategory && item.FieldDataType == FieldDataType.Decimal));

            // Append Item columns
            availableColumns.AddRange(dynamicColumns.Where(item => item.FieldCategory == propertyItemCategory && item.FieldDataType == FieldDataType.Decimal));

            // OrderBy is stable, so columns with equal property paths keep the order in which the
            // three groups were appended.
            return availableColumns.OrderBy(item => item.PropertyPath).ToList();
        }
    }
}
