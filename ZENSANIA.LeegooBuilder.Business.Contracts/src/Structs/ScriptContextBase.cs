/*
 * Carries the services handed to script code as one object. The constructor takes each service as
 * a nullable argument and stores it in a matching public settable property. Dispose sets every one
 * of those service properties back to null. Nothing checks the arguments, so a null simply leaves
 * that service absent. Dispose only drops references: it calls nothing on the services, and it
 * neither sets nor reads MustBeDisposedManually. The member set overlaps IScriptContext, but the
 * class does not implement that interface. It lacks the cryptor, database, delegates, mail, owner,
 * scripting, SysCodes helper, user and user variables slots, and it adds four services of its own.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Structs
{
    /// <summary>
    /// IDisposable is implemented only to release references. After Dispose, every service property
    /// reads null, so code that keeps the context and calls a service afterwards gets a
    /// NullReferenceException.
    /// </summary>
    public class ScriptContextBase : IDisposable
    {
        #region properties

        // True if this instance must be disposed manually by the calling code.
        public bool MustBeDisposedManually { get; set; }

        /// <summary>
        /// Every service property is public, nullable and settable, so a single service can be
        /// swapped after construction. The declaration order here differs from the constructor's
        /// parameter order.
        /// </summary>
        public IApplicationBehaviourService? ApplicationBehaviourService { get; set; }
        public IAttributeDefinitionsService? AttributeDefinitionsService { get; set; }
        public ICachingService? CachingService { get; set; }
        public ICalculationDataService? CalculationDataService { get; set; }
        public IClientCommunicationService? ClientCommunicationService { get; set; }
        public ICompaniesAndPersonsService? CompaniesAndPersonsService { get; set; }
        public IComplementTableService? ComplementTableService { get; set; }
        public IConfigurationProtocolService? ConfigurationProtocolService { get; set; }
        public IConfigurationService? ConfigurationService { get; set; }
        /// <summary>
        /// These explicit null initializers run before the constructor body, which then overwrites
        /// them with the passed arguments. The stored value is therefore always the argument given.
        /// </summary>
        public IConfiguratorLogicService? ConfiguratorLogicService { get; set; } = null;
        public IConfiguratorLogicServiceForSubConfigurations? ConfiguratorLogicServiceForSubConfigurations { get; set; } = null;
        public IConfiguratorLogicServiceForPlugins? ConfiguratorLogicServiceForPlugins { get; set; } = null;
        public IConfiguratorMaintenanceService? ConfiguratorMaintenanceService { get; set; } = null;
        public IConstructionKitService? ConstructionKitService { get; set; }
        public ICrmGatewayService? CrmGatewayService { get; set; }
        public ICurrencyService? CurrencyService { get; set; }
        public ICustomDefinitionsService? CustomDefinitionsService { get; set; }
        public IDictionaryService? DictionaryService { get; set; }
        public IDocumentGeneratorService? DocumentGeneratorService { get; set; }
        public IDocumentDataService? DocumentDataService { get; set; }
        public IDynamicEntitiesService? DynamicEntitiesService { get; set; }
        public IElementClassesService? ElementClassesService { get; set; }
        public IElementsService? ElementsService { get; set; }
        public IFavoritesService? FavoritesService { get; set; }
        public IGlobalAttributesService? GlobalAttributesService { get; set; }
        public IIdentityService? IdentityService { get; set; }
        public IImageService? ImageService { get; set; }
        public ILBUsersService? LBUsersService { get; set; }
        public ILocalAttributesService? LocalAttributesService { get; set; }
        public IMaintenanceService? MaintenanceService { get; set; }
        public IMaterialListService? MaterialListService { get; set; }
        public INotificationService? NotificationService { get; set; }
        public IProductGroupsService? ProductGroupsService { get; set; }
        public IProgramEventService? ProgramEventService { get; set; }
        public IProjectService? ProjectService { get; set; }
        public IProposalService? ProposalService { get; set; }
        public IServerValidator? ServerValidator { get; set; }
        public ISubstitutionService? SubstitutionService { get; set; }
        /// <summary>
        /// Only the service form of SysCodes is held here; there is no property for the
        /// ISysCodesHelper that IScriptContext exposes as SysCodes.
        /// </summary>
        public ISysCodesService? SysCodesService { get; set; }
        public ISysSettingsService? SysSettingsService { get; set; }
        public ISystemViewsService? SystemViewsService { get; set; }
        public ITemplateService? TemplateService { get; set; }
        public ITemplateInventoryService? TemplateInventoryService { get; set; }
        public IUserSettingsService? UserSettingsService { get; set; }
        public IConfigurationNavigatorService? ConfigurationNavigatorService { get; set; }
        /// <summary>
        /// TextService, DocumentService, InstructionSolver and ScriptDocumentationService have no
        /// counterpart in IScriptContext, so they are reachable only through this class.
        /// </summary>
        public ITextService? TextService { get; set; }
        public IDocumentService? DocumentService { get; set; }
        public IInstructionSolver? InstructionSolver { get; set; }
        public IScriptDocumentationService? ScriptDocumentationService { get; set; }
        #endregion

        #region constructors
        /// <summary>
        /// Takes 49 positional arguments. Each parameter has a distinct interface type, so passing
        /// a real service in the wrong slot does not compile. A null literal, however, fits any
        /// slot, so a positional slip with nulls goes unnoticed. Named arguments avoid that.
        /// </summary>
        public ScriptContextBase(
            IConfigurationService? configurationService,
            ICompaniesAndPersonsService? companiesAndPersonsService,
            IConfiguratorMaintenanceService? configuratorMaintenanceService,
            IConfiguratorLogicService? configuratorLogicService,
            IConfiguratorLogicServiceForSubConfigurations? configuratorLogicServiceForSubConfigurations,
            IConstructionKitService? constructionKitService,
            ICurrencyService? currencyService,
            IDictionaryService? dictionaryService,
            IDocumentGeneratorService? documentGeneratorService,
            IDocumentDataService? documentDataService,
            IElementClassesService? elementClassesService,
            IElementsService? elementsService,
            IImageService? imageService,
            ILBUsersService? lbUsersService,
            IProductGroupsService? productGroupsService,
            IProjectService? projectService,
            IProposalService? proposalService,            
            ISysCodesService? sysCodesService,
            ISysSettingsService? sysSettingsService,
            IServerValidator? serverValidator,
            ITemplateService? templateService,
            ITemplateInventoryService? templateInventoryService,
            ILocalAttributesService? localAttributesService,
            IGlobalAttributesService? globalAttributesService,
            IFavoritesService? favoritesService,
            ICustomDefinitionsService? customDefinitionsService,
            IComplementTableService? complementTableService,
            IAttributeDefinitionsService? attributeDefinitionsService,
            IClientCommunicationService? clientCommunicationService,
            INotificationService? notificationService,
            IUserSettingsService? userSettingsService,
            IDynamicEntitiesService? dynamicEntitiesService,
            IMaterialListService? materialListService,
            ICrmGatewayService? crmGatewayService,
            IConfigurationProtocolService? configurationProtocolService,
            IApplicationBehaviourService? applicationBehaviourService,
            IProgramEventService? programEventService,
            ISubstitutionService? substitutionService,
            ICalculationDataService? calculationDataService,
            ISystemViewsService? systemViewsService,
            IIdentityService? identityService,
            IMaintenanceService? maintenanceService,
            ICachingService? cachingService,
            IConfigurationNavigatorService? configurationNavigatorService,
            ITextService? textService,
            IConfiguratorLogicServiceForPlugins? configuratorLogicServiceForPlugins,
            IDocumentService? documentService,
            IInstructionSolver? instructionSolver,
            IScriptDocumentationService? scriptDocumentationService)
        {
            // Each argument is copied one-to-one into its property with no validation. A null
            // argument leaves that service unavailable until a setter assigns it.
            ConfigurationService = configurationService;
            CompaniesAndPersonsService = companiesAndPersonsService;
            ConfiguratorMaintenanceService = configuratorMaintenanceService;
            ConfiguratorLogicService = configuratorLogicService;
            ConfiguratorLogicServiceForSubConfigurations = configuratorLogicServiceForSubConfigurations;
            ConstructionKitService = constructionKitService;
            CurrencyService = currencyService;
            DictionaryService = dictionaryService;
            DocumentGeneratorService = documentGeneratorService;
            DocumentDataService = documentDataService;
            ElementClassesService = elementClassesService;
            ElementsService = elementsService;
            ImageService = imageService;
            LBUsersService = lbUsersService;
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
            CachingService = cachingService;
            ConfigurationNavigatorService = configurationNavigatorService;
            TextService = textService;
            ConfiguratorLogicServiceForPlugins = configuratorLogicServiceForPlugins;
            DocumentService = documentService;
            InstructionSolver = instructionSolver;
            ScriptDocumentationService = scriptDocumentationService;
        }

        #endregion

        #region methods

        #region IDisposable Members

        /// <summary>
        /// Clears all 49 service references so the context no longer keeps those services
        /// reachable. Calling it twice is harmless, since it only assigns null again.
        /// </summary>
        public void Dispose()
        {
            // The order follows the constructor's assignments. When adding a service, add it to
            // the properties, to the constructor and to this list, or the new property will keep
            // its reference after Dispose.
            ConfigurationService = null;
            CompaniesAndPersonsService = null;
            ConfiguratorMaintenanceService = null;
            ConfiguratorLogicService = null;
            ConfiguratorLogicServiceForSubConfigurations = null;
            ConstructionKitService = null;
            CurrencyService = null;
            DictionaryService = null;
            DocumentGeneratorService = null;
            DocumentDataService = null;
            ElementClassesService = null;
            ElementsService = null;
            ImageService = null;
            LBUsersService = null;
            ProductGroupsService = null;
            ProjectService = null;
            ProposalService = null;
            SysCodesService = null;
            SysSettingsService = null;
            ServerValidator = null;
            TemplateService = null;
            TemplateInventoryService = null;
            LocalAttributesService = null;
            GlobalAttributesService = null;
            FavoritesService = null;
            CustomDefinitionsService = null;
            ComplementTableService = null;
            AttributeDefinitionsService = null;
            ClientCommunicationService = null;
            NotificationService = null;
            UserSettingsService = null;
            DynamicEntitiesService = null;
            MaterialListService = null;
            CrmGatewayService =null;
            ConfigurationProtocolService = null;
            ApplicationBehaviourService = null;
            ProgramEventService = null;
            SubstitutionService = null;
            CalculationDataService = null;
            SystemViewsService = null;
            IdentityService = null;
            MaintenanceService = null;
            CachingService = null;
            ConfigurationNavigatorService = null;
            TextService = null;
            ConfiguratorLogicServiceForPlugins = null;
            DocumentService = null;
            InstructionSolver = null;
            ScriptDocumentationService = null;
        }
        #endregion
        #endregion
    }
}
