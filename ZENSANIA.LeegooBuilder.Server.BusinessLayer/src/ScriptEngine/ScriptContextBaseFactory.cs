/*
 * Gathers the business services a custom script can use and turns them into ScriptContextBase
 * objects on demand. The constructor stores the injected services in properties, most of them
 * get-only. The three configurator services (logic, sub-configuration logic and maintenance) are
 * left for a caller to set afterwards. GenerateScriptContextBase reads every property at the
 * moment it is called and passes the values by position into a new context. Those setters must
 * therefore run before the first GenerateScriptContextBase call whose scripts need these services.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Business.Contracts.Structs;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

/// <summary>
/// Collects the services from the container once and copies them into every script context it
/// generates.
/// </summary>
public class ScriptContextBaseFactory : IScriptContextBaseFactory
{
    // -  Domain Section 1 ----------------------

    public IApplicationBehaviourService ApplicationBehaviourService { get; }

    /// <summary>
    /// Get-only properties like this one are written only in the constructor, so every context
    /// generated by this factory receives the same reference for the factory's whole lifetime.
    /// </summary>
    public IAttributeDefinitionsService AttributeDefinitionsService { get; }

    public ICachingService CachingService { get; }

    public IConfigurationNavigatorService ConfigurationNavigatorService { get; }

    /// <summary>
    /// Unlike most services here, this one is both injected through the constructor and settable,
    /// so its constructor value is only a starting point that a caller may overwrite.
    /// </summary>
    public IConfigurationService ConfigurationService { get; set; }

    /// <summary>
    /// Not a constructor parameter, so it stays null until a caller sets it; contexts generated
    /// before that receive null.
    /// </summary>
    public IConfiguratorLogicService ConfiguratorLogicService { get; set; }

    /// <summary>
    /// Like ConfiguratorLogicService, only set from outside; it is never assigned in the
    /// constructor.
    /// </summary>
    public IConfiguratorLogicServiceForSubConfigurations ConfiguratorLogicServiceForSubConfigurations { get; set; }

    /// <summary>
    /// Also only set from outside and null until then, yet passed on to every generated context.
    /// </summary>
    public IConfiguratorMaintenanceService ConfiguratorMaintenanceService { get; set; }

    public IConstructionKitService ConstructionKitService { get; }

    /// <summary>
    /// The three orders differ: properties declared here, constructor parameters, and
    /// ScriptContextBase arguments. When adding or moving a service, match properties to parameters
    /// by name and to the ScriptContextBase call by position.
    /// </summary>
    public ICrmGatewayService CrmGatewayService { get; }

    public ICurrencyService CurrencyService { get; }

    public ICustomDefinitionsService CustomDefinitionsService { get; }

    public IDictionaryService DictionaryService { get; }

    public IClientCommunicationService ClientCommunicationService { get; }

    public ICompaniesAndPersonsService CompaniesAndPersonsService { get; }

    public IComplementTableService ComplementTableService { get; }

    public IConfigurationProtocolService ConfigurationProtocolService { get; }

    public ICalculationDataService CalculationDataService { get; }

    // -  Domain Section 2 ----------------------

    public IDocumentGeneratorService DocumentGeneratorService { get; }

    public IDocumentDataService DocumentDataService { get; }

    public IDynamicEntitiesService DynamicEntitiesService { get; }

    public IElementClassesService ElementClassesService { get; }

    public IElementsService ElementsService { get; }

    public IFavoritesService FavoritesService { get; }

    public IGlobalAttributesService GlobalAttributesService { get; }

    public IIdentityService IdentityService { get; }

    public IImageService ImageService { get; }

    public ILBUsersService LbUsersService { get; }

    public INotificationService NotificationService { get; }

    // -  Domain Section 3 ----------------------

    public ILocalAttributesService LocalAttributesService { get; }

    /// <summary>
    /// MaintenanceService is a separate property from ConfiguratorMaintenanceService. This one
    /// comes from the constructor, the other only from a setter, and both are passed to each
    /// context.
    /// </summary>
    public IMaintenanceService MaintenanceService { get; }

    public IMaterialListService MaterialListService { get; }

    public IProductGroupsService ProductGroupsService { get; }

    public IProgramEventService ProgramEventService { get; }

    public IProjectService ProjectService { get; }

    public IProposalService ProposalService { get; }

    // -  Domain Section 4 ----------------------

    public IServerValidator ServerValidator { get; }

    public ISubstitutionService SubstitutionService { get; }

    public ISysCodesService SysCodesService { get; }

    public ISysSettingsService SysSettingsService { get; }

    public ISystemViewsService SystemViewsService { get; }

    public ITemplateService TemplateService { get; }

    public ITemplateInventoryService TemplateInventoryService { get; }

    /// <summary>
    /// Because it is settable, TextService can be swapped between GenerateScriptContextBase calls
    /// without rebuilding the factory, and the same holds for the settable services declared after
    /// it.
    /// </summary>
    public ITextService TextService { get; set; }

    public IUserSettingsService UserSettingsService { get; }

    /// <summary>
    /// Declared non-nullable, but the constructor does not check its argument, so a null supplied
    /// at construction is stored and handed to each context as is.
    /// </summary>
    public IConfiguratorLogicServiceForPlugins ConfiguratorLogicServiceForPlugins { get; set; }

    public IDocumentService DocumentService { get; set; }

    public IInstructionSolver InstructionSolver { get; set; }

    public IScriptDocumentationService ScriptDocumentationService { get; set; }

    /// <summary>
    /// No argument is checked for null; whatever the container supplies is stored directly. The
    /// configurator services are not in this list, so construction never needs them, and they can
    /// be supplied through their setters once the factory exists.
    /// </summary>
    public ScriptContextBaseFactory(IConfigurationService configurationService, ICompaniesAndPersonsService companiesAndPersonsService, IConstructionKitService constructionKitService,
        ICurrencyService currencyService, IDictionaryService dictionaryService,
        IDocumentGeneratorService documentGeneratorService, IDocumentDataService documentDataService, IElementClassesService elementClassesService, IElementsService elementsService,
        IImageService imageService, ILBUsersService lbUsersService, IProductGroupsService productGroupsService, IProjectService projectService, IProposalService proposalService,
        ISysCodesService sysCodesService, ISysSettingsService sysSettingsService, IServerValidator serverValidator, ITemplateService templateService,
        ITemplateInventoryService templateInventoryService, ILocalAttributesService localAttributesService, IGlobalAttributesService globalAttributesService,
        IFavoritesService favoritesService, ICustomDefinitionsService customDefinitionsService, IComplementTableService complementTableService,
        IAttributeDefinitionsService attributeDefinitionsService, IClientCommunicationService clientCommunicationService,
        INotificationService notificationService, IUserSettingsService userSettingsService, IDynamicEntitiesService dynamicEntitiesService,
        IMaterialListService materialListService, ICrmGatewayService crmGatewayService, IConfigurationProtocolService configurationProtocolService, IApplicationBehaviourService applicationBehaviourService,
        IProgramEventService programEventService, 
        ISubstitutionService substitutionService, ICalculationDataService calculationDataService, ISystemViewsService systemViewsService, IIdentityService identityService,
        IMaintenanceService maintenanceService, ICachingService cachingService, IConfigurationNavigatorService configurationNavigatorService, ITextService textService,
        IConfiguratorLogicServiceForPlugins configuratorLogicServiceForPlugins, IDocumentService documentService, IInstructionSolver instructionSolver, IScriptDocumentationService scriptDocumentationService )
    {
        // assigning the services we need through the constructor
        ConfigurationService = configurationService;
        // The constructor assigns every service it receives; the three configurator services are
        // not among them and stay unassigned here.
        CompaniesAndPersonsService = companiesAndPersonsService;
        // The order of these assignments has no effect. Each one writes its own property, and none
        // reads another property.
        ConstructionKitService = constructionKitService;
        CurrencyService = currencyService;
        DictionaryService = dictionaryService;
        DocumentGeneratorService = documentGeneratorService;
        DocumentDataService = documentDataService;
        ElementClassesService = elementClassesService;
        ElementsService = elementsService;
        ImageService = imageService;
        LbUsersService = lbUsersService;
        ProductGroupsService = productGroupsService;
        ProjectService = projectService;
        ProposalService = proposalService;
        SysCodesService = sysCodesService;
        SysSettingsService = sysSettingsService;
        ServerValidator = serverValidator;
        TemplateService = templateService;
        TemplateInventoryService = templateInventoryService;
        LocalAttributesService = localAttributesService;
        GlobalAttributesService = globalAttributesService;
        FavoritesService = favoritesService;
        CustomDefinitionsService = customDefinitionsService;
        ComplementTableService = complementTableService;
        AttributeDefinitionsService = attributeDefinitionsService;
        ClientCommunicationService = clientCommunicationService;
        NotificationService = notificationService;
        UserSettingsService = userSettingsService;
        DynamicEntitiesService = dynamicEntitiesService;
        MaterialListService = materialListService;
        CrmGatewayService = crmGatewayService;
        ConfigurationProtocolService = configurationProtocolService;
        ApplicationBehaviourService = applicationBehaviourService;
        ProgramEventService = programEventService;
        SubstitutionService = substitutionService;
        CalculationDataService = calculationDataService;
        SystemViewsService = systemViewsService;
        IdentityService = identityService;
        MaintenanceService = maintenanceService;
        // CachingService reaches scripts only through the generated context, like every other
        // service here. The factory itself never calls any service; it only stores them and
        // forwards them.
        CachingService = cachingService;
        ConfigurationNavigatorService = configurationNavigatorService;
        // The settable services assigned from here to the end of the constructor only receive
        // their first value here. A later setter call overrides that value for contexts generated
        // afterwards.
        TextService = textService;
        ConfiguratorLogicServiceForPlugins = configuratorLogicServiceForPlugins;
        DocumentService = documentService;
        InstructionSolver = instructionSolver;
        // ScriptDocumentationService is the last value the constructor sets and also the last
        // argument in the GenerateScriptContextBase call. Appending a new service at the end of
        // both lists leaves the positions of the existing arguments in that call unchanged.
        ScriptDocumentationService = scriptDocumentationService;
    }

    /// <summary>
    /// Argument order must match the ScriptContextBase constructor exactly; many arguments share
    /// interface-free positions only by order, so adding a service means editing this call, the
    /// constructor and the interface together.
    /// </summary>
    public ScriptContextBase GenerateScriptContextBase()
    {
        // The three configurator services are read at call time, so setting them after
        // construction still affects later contexts.
        return new ScriptContextBase(ConfigurationService, CompaniesAndPersonsService, ConfiguratorMaintenanceService, ConfiguratorLogicService,
            ConfiguratorLogicServiceForSubConfigurations, ConstructionKitService,
            CurrencyService, DictionaryService, DocumentGeneratorService, DocumentDataService, ElementClassesService, ElementsService,
            ImageService, LbUsersService, ProductGroupsService, ProjectService, ProposalService, SysCodesService, SysSettingsService, ServerValidator,
            TemplateService, TemplateInventoryService, LocalAttributesService, GlobalAttributesService, FavoritesService, CustomDefinitionsService,
            ComplementTableService, AttributeDefinitionsService, ClientCommunicationService, NotificationService, UserSettingsService, DynamicEntitiesService,
            MaterialListService, CrmGatewayService, ConfigurationProtocolService, ApplicationBehaviourService,
            ProgramEventService, 
            SubstitutionService, CalculationDataService, SystemViewsService, IdentityService,
            MaintenanceService, CachingService, ConfigurationNavigatorService, TextService, ConfiguratorLogicServiceForPlugins, DocumentService, InstructionSolver, ScriptDocumentationService);
    }
}
