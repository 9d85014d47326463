/*
 * Bundles the server's business services behind one facade: the constructor receives each
 * dependency by injection and stores it in a private field or a get-only property, with a few
 * exposed publicly for callers. At construction it also records the hosting process id and machine
 * name. The user lookups resolve a login name or id through the identity service's user repository
 * or the users service, and the profile lookup goes on to the system profile service. Dispose
 * releases none of the injected services.
 */
using System;
using System.Diagnostics;
using Autofac;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomTools;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.LanguageCustomTable;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.PriceList;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public partial class ProjectAndConfigurationService : ServiceBase, IProjectAndConfigurationService, ISecureHostableService, IHostableService, IDisposable
    {

        private readonly IComplementTableService _complementTableService;
        /// <summary>
        /// Backs the private ServerValidator property below, which reads straight from this field.
        /// </summary>
        private readonly IServerValidator serverValidator;
        /// <summary>
        /// Stored from the constructor; not exposed through any property here, so it is reachable
        /// only from inside the class.
        /// </summary>
        readonly IScriptContextBaseFactory _scriptContextBaseFactory;
        private readonly LeegooContextFactory _dbFactory;
        private readonly ChecksumValidator _checksumValidator;
        private readonly IDynamicEntitiesService _dynamicEntitiesService;
        private readonly DocumentCreatorRepository _documentCreatorRepository;
        private AttributeDefinitionsService attributeDefinitionsService;
        private ICalculationDataAdminService calculationDataAdminService;
        private readonly ICalculationDataService CalculationDataService;
        private readonly ICompaniesAndPersonsService companiesAndPersonsService;
        /// <summary>
        /// Upper-case property name keys, internal so other types in the same assembly can use
        /// them. Being const, their values are copied into each place that uses them at compile
        /// time.
        /// </summary>
        internal const string PropertyNameValue = "VALUE";
        internal const string PropertyNameSpecialRequirement = "SPECIALREQUIREMENT";
        internal const string PropertyNameDescription = "DESCRIPTION";
        internal const string PropertyNameGroup = "GROUP";
        internal const string PropertyNameQuantity = "QUANTITY";
        internal const string PropertyNameUnit = "UNIT";
        /// <summary>
        /// Second value/unit pair alongside VALUE and UNIT; the names differ only by the trailing
        /// 2, so take care not to mix them up when editing.
        /// </summary>
        internal const string PropertyNameValue2 = "VALUE2";
        internal const string PropertyNameUnit2 = "UNIT2";
        internal const string PropertyNameValueC = "VALUEC";
        internal const string PropertyNameInformation = "INFORMATION";
        /// <summary>
        /// Flag text kept next to the property names, internal like them; it is a const string, so
        /// comparisons against it elsewhere use this exact upper-case spelling.
        /// </summary>
        internal const string ExpressionFlagDown = "DOWN";
        /// <summary>
        /// Service fields below keep the mixed naming styles (underscore, camelCase, PascalCase);
        /// all of them are filled once in the constructor.
        /// </summary>
        private readonly IConfiguratorMaintenanceService configuratorMaintenanceService;
        private readonly IConfiguratorLogicService _configuratorLogicService;
        private readonly ISubConfigurationsGeneratorService _subConfigurationsGeneratorService;
        private readonly IConfiguratorLogicServiceForPlugins _configuratorLogicServiceForPlugins;
        private readonly IConstructionKitService constructionKitService;
        private readonly ICrmGatewayService CrmGatewayService;
        private readonly ICurrencyService currencyService;
        private ICustomDefinitionsService _customDefinitionsService;
        private readonly CustomLocalisationService _customLocalisationService;
        private readonly ICustomTablesService CustomTablesService;
        private CustomToolsService _customToolsService;
        private readonly DACService _dacService;
        private readonly IDictionaryService dictionaryService;
        private readonly IElementClassesService elementClassesService;
        private readonly IElementsService elementsService;
        private readonly IApplicationBehaviourService _applicationBehaviourService;
        private readonly IFavoritesService favoritesService;
        private readonly IGlobalAttributesService _globalAttributeService;
        private readonly IImportExportService _importExportService;
        private LanguageCustomTableService languageCustomTableService;
        private readonly ILocalAttributesService _localAttributeService;
        private PriceListService _priceListService;
        private readonly IProductGroupsService productGroupsService;
        private readonly IProgramEventService programEventService;
        private readonly IProjectService projectService;
        private readonly IProposalService proposalService;
        private readonly IScriptingService scriptingService;
        private readonly ISysCodesService _sysCodesService;
        private readonly ISysProfileService sysProfileService;
        private ModuleInfoReader _moduleInfoReader;
        private readonly ISystemViewsService SystemViewsService;
        private readonly ITranslationManagerHelperService _translationManagerHelper;
        private readonly ITravelModeService TravelModeService;


        /// <summary>
        /// Gets the configuration calculation data service.
        /// </summary>
        public IConfigurationCalculationDataService ConfigurationCalculationDataService { get; }

        /// <summary>
        /// The only injected service property with a public setter, so callers can replace the
        /// category service after construction; every other service property is get-only and fixed
        /// once the constructor returns.
        /// </summary>
        public ICategoryService CategoryService { get; set; }
        /// <summary>
        /// No access modifier, so the property is private; it is get-only and assigned once in the
        /// constructor.
        /// </summary>
        ClaimsService ClaimsService { get; }
        public IConcurrentEngineeringService ConcurrentEngineeringService { get; }

        public IConfigurationService ConfigurationService { get; }

        public IConfigurationProtocolService ConfigurationProtocolService { get; }
        IMaintenanceService MaintenanceService { get; }

        /// <summary>
        /// Captured once in the constructor and never refreshed, so it reflects the process that
        /// created this instance.
        /// </summary>
        int ProcessId { get; }

        /// <summary>
        /// Read from Environment.MachineName at construction; later renaming of the machine is not
        /// picked up by an existing instance.
        /// </summary>
        string HostName { get; }

        public IImageService ImageService { get; }

        public ILBUsersService LBUsersService { get; }

        public IMaterialListService MaterialListService { get; }

        public INotificationService NotificationService { get; }

        // declared in another part: public IProposalService ProposalService { get; }
        ISubstitutionService SubstitutionService { get; }

        /// <summary>
        /// Pass-through to the injected field, so the public property and the field always refer to
        /// the same instance.
        /// </summary>
        public IComplementTableService ComplementTableService => _complementTableService;

        IServerValidator ServerValidator => serverValidator;

        /// <summary>
        /// Read on every access instead of being stored here, so it always follows whatever
        /// proposal the proposal service currently holds.
        /// </summary>
        Proposal CurrentProposal => ProposalService.CurrentProposal;

        bool Disposed { get; set; }

        public IValidationService ValidationService { get; }
        public ICachingService CachingService { get; }
        /// <summary>
        /// Re-exposes the base class's identity service publicly; it is the same object handed to
        /// the base constructor, so the two can never diverge.
        /// </summary>
        public IIdentityService IdentityService => base.IdentityService;
        public ITemplateService TemplateService { get; }
        public ITemplateInventoryService TemplateInventoryService { get; }
        public ITelemetryService TelemetryService { get; }
        public IDocumentService DocumentService { get; }
        public ITextService TextService { get; }
        public IDocumentDataService DocumentDataService { get; }
        public IDocumentGeneratorService DocumentGeneratorService { get; }
        public ITextTranslationService TextTranslationService { get; }
        public IScriptDocumentationService ScriptDocumentationService { get; }
        public ISysSettingsService SysSettingsService { get; }


        /// <summary>
        /// Created by the field initializer before the constructor body runs, so each service
        /// instance gets its own history, not one shared with other instances.
        /// </summary>
        readonly StatusBarHistory StatusBarHistory = new StatusBarHistory();

        public IApplicationBehaviourService ApplicationBehaviourService => _applicationBehaviourService;

        /// <summary>
        /// Every dependency arrives through constructor injection (the Autofac IComponentContext
        /// among them). The base constructor receives the identity service first, and the body only
        /// stores references and reads process details, calling nothing on the services. Adding a
        /// dependency therefore means adding a parameter, a field or property, and an assignment
        /// here.
        /// </summary>
        public ProjectAndConfigurationService(ICompaniesAndPersonsService companiesAndPersonsService, IConfigurationService configurationService,
            IConfiguratorMaintenanceService configuratorMaintenanceService, IConfiguratorLogicService configuratorLogicService,
            IConstructionKitService constructionKitService, ICurrencyService currencyService, IDictionaryService dictionaryService,
                                IDocumentGeneratorService documentGeneratorService, IElementClassesService elementClassesService,
                                IElementsService elementsService, IImageService imageService, ILBUsersService lbUsersService,
                                IProductGroupsService productGroupsService, IProjectService projectService, IProposalService proposalService,
                                IScriptingService scriptingService, ISubConfigurationsGeneratorService subConfigurationsGeneratorService,
                                ISysCodesService sysCodesService, ISysProfileService sysProfileService, ISysSettingsService systemSettings,
                                IServerValidator serverValidator, IProgramEventService programEventService,
                                IConfigurationCalculationDataService configurationCalculationDataService,
                                ITemplateService templateService, ITemplateInventoryService templateInventoryService, IConfiguratorLogicServiceForPlugins configuratorLogicServiceForPlugins,
                                IImportExportService importExportService, IFavoritesService favoritesService,
                                IComplementTableService complementTableService, ICategoryService categoryService, INotificationService notificationService,
                                ISystemViewsService systemViewsService, ITravelModeService travelModeService,
                                IConfigurationProtocolService configurationProtocolService, IMaterialListService materialListService,
                                IScriptContextBaseFactory scriptContextBaseFactory, ICrmGatewayService crmGatewayService, ICustomTablesService customTablesService,
                                ICalculationDataService calculationDataService, IApplicationBehaviourService applicationBehaviourService,
                                IConcurrentEngineeringService concurrentEngineeringService, IValidationService validationService,
                                IComponentContext componentContext, ITranslationManagerHelperService translationManagerHelperService,
                                ICachingService cachingService, IIdentityService identityService, DACService dacService,
                                ChecksumValidator checksumValidator, ClaimsService claimsService,
                                LeegooContextFactory dbFactory, CustomLocalisationService customLocalisationService,
                                IGlobalAttributesService globalAttributeService, ILocalAttributesService localAttributeService,
                                ICustomDefinitionsService customDefinitionsService, IMaintenanceService maintenanceService,
                                IDocumentDataService documentDataService, IDynamicEntitiesService dynamicEntitiesService, ISubstitutionService substitutionService,
                                DocumentCreatorRepository documentCreatorRepository, IDocumentService documentService, ITextService textService,
                                ITextTranslationService textTranslationService, IScriptDocumentationService scriptDocumentationService,
                                ITelemetryService telemetryService)
                : base(identityService)
        {
            this.companiesAndPersonsService = companiesAndPersonsService;
            ConfigurationService = configurationService;
            this.configuratorMaintenanceService = configuratorMaintenanceService;
            _configuratorLogicService = configuratorLogicService;
            this.constructionKitService = constructionKitService;
            this.currencyService = currencyService;
            this.dictionaryService = dictionaryService;
            DocumentGeneratorService = documentGeneratorService;
            _subConfigurationsGeneratorService = subConfigurationsGeneratorService;
            this.elementClassesService = elementClassesService;
            this.elementsService = elementsService;
            ImageService = imageService;
            LBUsersService = lbUsersService;
            this.productGroupsService = productGroupsService;
            this.projectService = projectService;
            this.proposalService = proposalService;
            _sysCodesService = sysCodesService;
            this.sysProfileService = sysProfileService;
            SysSettingsService = systemSettings;
            this.scriptingService = scriptingService;
            this.serverValidator = serverValidator;
            _scriptContextBaseFactory = scriptContextBaseFactory;
            this.programEventService = programEventService;
            ConfigurationCalculationDataService = configurationCalculationDataService;
            TemplateService = templateService;
            TemplateInventoryService = templateInventoryService;
            _configuratorLogicServiceForPlugins = configuratorLogicServiceForPlugins;
            _importExportService = importExportService;
            this.favoritesService = favoritesService;
            _complementTableService = complementTableService;
            CategoryService = categoryService;
            NotificationService = notificationService;
            SystemViewsService = systemViewsService;
            TravelModeService = travelModeService;
            ConfigurationProtocolService = configurationProtocolService;
            MaterialListService = materialListService;
            CrmGatewayService = crmGatewayService;
            CustomTablesService = customTablesService;
            _applicationBehaviourService = applicationBehaviourService;
            _translationManagerHelper = translationManagerHelperService;
            ConcurrentEngineeringService = concurrentEngineeringService;
            CalculationDataService = calculationDataService;
            ValidationService = validationService;
            CachingService = cachingService;
            ClaimsService = claimsService;
            _checksumValidator = checksumValidator;
            _dbFactory = dbFactory;
            _customDefinitionsService = customDefinitionsService;
            _customLocalisationService = customLocalisationService;
            _dacService = dacService;
            _localAttributeService = localAttributeService;
            _globalAttributeService = globalAttributeService;
            MaintenanceService = maintenanceService;
            DocumentDataService = documentDataService;
            _dynamicEntitiesService = dynamicEntitiesService;
            _documentCreatorRepository = documentCreatorRepository;
            DocumentService = documentService;
            TextService = textService;
            TextTranslationService = textTranslationService;
            ScriptDocumentationService = scriptDocumentationService;
            SubstitutionService = substitutionService;
            TelemetryService = telemetryService;
            // Process id and machine name are read once here, so the instance carries a fixed
            // record of which process and host built it.
            ProcessId = Process.GetCurrentProcess().Id;
            HostName = Environment.MachineName;
        }

        #region IDisposable implementation

        /// <summary>
        /// Only calls GC.SuppressFinalize so the runtime skips finalization for this object; none
        /// of the injected services are disposed or released here.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Configurator methods

        /// <summary>
        /// Looks the user up by login name through the repository obtained from the identity
        /// service, not through LBUsersService, while a DebugStopWatch named "GetUser" times the
        /// call.
        /// </summary>
        public LBUser GetUser(string loginname)
        {
            // A using declaration lives until the end of the method, so the stopwatch is disposed
            // after the repository call and the return value are evaluated; the braced block below
            // adds no extra scope to it.
            using var _ = new DebugStopWatch("GetUser");
            {
                return IdentityService.Repository<ILBUsersRepository>().LoadByLoginName(loginname);
            }
        }

        /// <summary>
        /// Ermittelt die Sprache und den Namen des ausgewählten Profils eines Benutzers.
        /// </summary>
        /// <param name="loginname">Der Login des Benutzers</param>
        /// <param name="language">Der Gesuchte Wert der Sprache</param>
        /// <param name="profile">Der Gesuchte Wert des Profils</param>
        public void GetUserLanguageAndProfile(string loginname, out string language, out string profile)
        {
            // Same repository lookup as GetUser but without timing. The null-conditional reads
            // below make a missing user yield null for both out values instead of throwing.
            var reslut = IdentityService.Repository<ILBUsersRepository>().LoadByLoginName(loginname);
            language = reslut?.Language;
            // The profile service is queried only when a user was found and has a selected profile
            // id. For example, a user with Language "de" and no selected profile gives language
            // "de" and profile null; a user with a selected profile whose region profile is not
            // found also gives profile null.
            var regionResult = (reslut?.SelectedProfileID != null) ? sysProfileService.LoadRegionProfileByPrimaryKey(reslut.SelectedProfileID.Value) : null;
            // Only the profile's Name is returned; the rest of the loaded region profile is
            // discarded.
            profile = regionResult?.Name;
        }

        /// <summary>
        /// Gets a user by his primary key.
        /// </summary>
        /// <param name="primaryKey">Primary key of the user.</param>
        /// <param name="forceReload">Force reload. Use when the session state is lost and need refresh.</param>
        /// <returns>User object</returns>
        public LBUser GetUserPrimaryKey(Guid primaryKey, Boolean forceReload = false)
        {
            // Goes through LBUsersService rather than the identity repository used by GetUser, and
            // passes forceReload through unchanged, so callers choose whether a fresh load is
            // forced.
            return LBUsersService.GetLBUserForUserID(primaryKey, forceReload);
        }

        /// <summary>
        /// Gets the current user of the session.
        /// </summary>
        /// <returns>User object</returns>
        public LBUser GetCurrentUser()
        {
            // When no user is logged in, Guid.Empty is passed instead of null, because
            // GetLBUserForUserID takes a non-nullable Guid; what comes back for that id is decided
            // by LBUsersService.
            var userID = IdentityService.LoginUserID ?? Guid.Empty;
            // Always passes forceReload false, so unlike GetUserPrimaryKey this call never forces
            // a reload of the user.
            return LBUsersService.GetLBUserForUserID(userID, false);
        }
        #endregion
    }
}
