// Builds the business layer as BusinessLayerContainerModule.Load registers it after its licence checks (which
// refuse here by design), so tests begin behind them. Registrations of types that do not compile yet are left out.
using System;
using Autofac;
using Autofac.Core;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses.Contracts;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.Contracts;
using ZENSANIA.LeegooBuilder.Common.Security.Services;
using ZENSANIA.LeegooBuilder.Common.Validation.Server;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ApplicationBehaviour;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Caching;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CalculationData;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Categories;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ComplementTables;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfigurationCalculationData;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfigurationEditor;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CompaniesAndPersons;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConstructionKit;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConversionUnits;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Currency;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Maintenance;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomTables;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentData;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Documents;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Global;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Dictionary;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Elements;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Favorites;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Files;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Images;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Notifications;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ProductGroups;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Services;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemCodes;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.SysProfile;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates.Analysis;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates.Analysis.Checks;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Texts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Translation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.TranslationManager;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Users;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.UserSettings;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Validation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.Entities;
using PrismCompatibility;
using PrismCompatibility.ServiceLocator;
using Z.EntityFramework.Extensions;
using Syncfusion.Licensing;
using Aspose.Words;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer;
using ZENSANIA.LeegooBuilder.Server.Start;

namespace ZENSANIA.LeegooBuilder.Tests.Support
{
    /// <summary>
    /// Each call to Build makes a separate Autofac container, so SingleInstance components here
    /// exist once per container and are not shared between tests that build their own.
    /// </summary>
    public static class BusinessLayerContainer
    {
        /// <summary>
        /// Returns the finished container; configure runs after every default registration, and
        /// since Autofac hands a single resolve the service's last registration, a test can swap in
        /// its own implementation of any service, for example IDocumentService, by registering it
        /// there.
        /// </summary>
        public static IContainer Build(Action<ContainerBuilder> configure = null)
        {
            // A fresh builder per call, so registrations from one test's configure never reach
            // another test's container.
            var builder = new ContainerBuilder();
            // Register adds the business-layer services; the two lines after it add host-side
            // interfaces that Register does not cover, still before the caller's configure.
            Register(builder);
            // With no lifetime call, this and the next registration are per dependency: every
            // consumer receives a new instance.
            builder.RegisterType<NoClientCommunicationService>().As<ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IClientCommunicationService>();
            builder.RegisterType<ServerRuntimeInformation>().As<ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IRuntimeInformationService>();
            // Null-conditional, so Build() with no argument yields only the defaults.
            configure?.Invoke(builder);
            // A ContainerBuilder can be built only once, so every registration, the caller's
            // included, has to be made before this call.
            return builder.Build();
        }

        /// <summary>
        /// Lifetimes carry meaning here: InstancePerLifetimeScope gives one instance per scope,
        /// which for resolves made straight from the container means one per container;
        /// SingleInstance gives one per container; a registration with no lifetime call creates a
        /// new instance on each resolve.
        /// </summary>
        private static void Register(ContainerBuilder builder)
        {
            // Per scope, so all services resolved within one lifetime scope work with the same
            // identity instance.
            builder.RegisterType<IdentityService>().As<IIdentityService>().InstancePerLifetimeScope();
            // The cache components are singletons; Autofac builds a SingleInstance component from
            // the root scope, so any scoped service one of them takes in is the root's instance,
            // not the one of a nested scope.
            builder.RegisterType<CachePolicyProvider>().As<ICachePolicyProvider>().SingleInstance();
            builder.RegisterType<CachingService>().As<ICachingService>().SingleInstance();
            // Registered by concrete type only, with no As clause, so only constructor parameters
            // typed LeegooContextFactory receive it; the same holds for the other bare
            // RegisterType lines below.
            builder.RegisterType<LeegooContextFactory>().InstancePerLifetimeScope();
            builder.RegisterType<DocumentCreatorRepository>().InstancePerLifetimeScope();
            builder.RegisterType<UnitsRepository>().InstancePerLifetimeScope();
            builder.RegisterType<TelemetryRepository>().InstancePerLifetimeScope();
            // The lambda calls the parameterless constructor, so Autofac injects nothing into
            // LogwatchService, and SingleInstance makes that one object the container's
            // ILogwatchService.
            builder.Register(_=>new LogwatchService()).As<ILogwatchService>().SingleInstance();
            builder.RegisterType<ServerFileSystemHelper>().As<IFileSystemHelper>().SingleInstance();
            // ChecksumValidator, DACService and the helpers down to LongTextLoader are
            // concrete-only and per scope, shared by everything resolved in the same scope.
            builder.RegisterType<ChecksumValidator>().InstancePerLifetimeScope();
            builder.RegisterType<DACService>().InstancePerLifetimeScope();
            builder.RegisterType<ClaimsService>().InstancePerLifetimeScope();
            builder.RegisterType<CustomLocalisationService>().InstancePerLifetimeScope();
            builder.RegisterType<SysCodesHelper>().InstancePerLifetimeScope();
            builder.RegisterType<FullTextSearchManager>().InstancePerLifetimeScope();
            builder.RegisterType<RolePermissionLoader>().InstancePerLifetimeScope();
            builder.RegisterType<DocumentNameGenerator>().InstancePerLifetimeScope();
            builder.RegisterType<LongTextLoader>().InstancePerLifetimeScope();
            // The solvers are per scope; ConditionSolver, AttributeSolver, TemplateSolver and
            // SpecialSolver have no property wiring and get only what their constructors ask for.
            builder.RegisterType<ConditionSolver>().InstancePerLifetimeScope();
            builder.RegisterType<AttributeSolver>().InstancePerLifetimeScope();
            // PropertiesAutowired fills each settable property whose type is registered after the
            // constructor has run, and AllowCircularDependencies lets components that refer to
            // each other through such properties be resolved; inside their constructors those
            // properties are still unset.
            builder.RegisterType<ElementTextSolver>().InstancePerLifetimeScope().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            builder.RegisterType<SerialPrintSolver>().InstancePerLifetimeScope().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            builder.RegisterType<TemplateProcessor>().InstancePerLifetimeScope().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            builder.RegisterType<TemplateSolver>().InstancePerLifetimeScope();
            builder.RegisterType<SelectComponentSolver>().InstancePerLifetimeScope().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            builder.RegisterType<ForEachSolver>().InstancePerLifetimeScope().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            builder.RegisterType<SpecialSolver>().InstancePerLifetimeScope();
            // AsposeWordDocumentProcessor and InstructionProcessor are concrete-only and per
            // scope, so each scope holds one of each.
            builder.RegisterType<AsposeWordDocumentProcessor>().InstancePerLifetimeScope();
            builder.RegisterType<InstructionProcessor>().InstancePerLifetimeScope();
            // Each resolve of LazyResolve<InstructionProcessor> makes a new LazyResolve object,
            // while InstructionProcessor itself stays one per scope.
            builder.RegisterType<LazyResolve<InstructionProcessor>>().InstancePerDependency();
            // ProposalLoader has no lifetime and no As, so each consumer gets a new loader by its
            // concrete type.
            builder.RegisterType<ProposalLoader>();
            builder.RegisterType<DocumentDataService>().As<IDocumentDataService>().InstancePerLifetimeScope();
            builder.RegisterType<DocumentService>().As<IDocumentService>().InstancePerLifetimeScope();
            builder.RegisterType<TextService>().As<ITextService>().InstancePerLifetimeScope();
            // InstructionSolver is exposed as IInstructionSolver per scope, unlike the
            // concrete-only solvers above it.
            builder.RegisterType<InstructionSolver>().As<IInstructionSolver>().InstancePerLifetimeScope();
            builder.RegisterType<TextTranslationService>().InstancePerLifetimeScope(); //Not registered directly
            // Consumers of ITextTranslationService get TextTranslationAccessService;
            // TextTranslationService is reachable only by its concrete type, a pattern repeated
            // for FileService and ScriptDocumentationService further down.
            builder.RegisterType<TextTranslationAccessService>().As<ITextTranslationService>().InstancePerLifetimeScope();
            builder.RegisterType<MaintenanceService>().As<IMaintenanceService>().InstancePerLifetimeScope();
            // Each lifetime scope gets its own EventAggregator instance, so components in
            // different scopes hold different aggregators.
            builder.RegisterType<EventAggregator>().As<IEventAggregator>().InstancePerLifetimeScope();
            // StartupService through UserSettingsService are per dependency: a new instance every
            // time one is resolved.
            builder.RegisterType<StartupService>().As<IStartupService>();
            builder.RegisterType<SecurityService>().As<ISecurityService>();
            builder.RegisterType<TranslatorService>().As<ITranslatorService>();
            builder.RegisterType<UserSettingsService>().As<IUserSettingsService>(); 
            builder.RegisterType<ProjectAndConfigurationService>().As<IProjectAndConfigurationService>().InstancePerLifetimeScope();
            // Business.Contracts.Services resolves through the enclosing namespaces to
            // ZENSANIA.LeegooBuilder.Business.Contracts.Services, so no using directive is needed
            // for it.
            builder.RegisterType<ConfigurationService>().As<Business.Contracts.Services.IConfigurationService>().InstancePerLifetimeScope().OnActivated(x =>
            {
                // OnActivated sets the property after construction from the same resolve context,
                // so ConfigurationService's constructor cannot use the factory yet, and the
                // factory it gets is the scope's one instance.
                x.Instance.ScriptContextBaseFactory = x.Context.Resolve<IScriptContextBaseFactory>();
            });
            // The configurator services from here on map to interfaces of
            // Business.Contracts.Services; those with InstancePerLifetimeScope share one instance
            // per scope, the rest are created anew on each resolve.
            builder.RegisterType<CompaniesAndPersonsService>().As<Business.Contracts.Services.ICompaniesAndPersonsService>().InstancePerLifetimeScope();
            builder.RegisterType<ConfiguratorMaintenanceService>().As<Business.Contracts.Services.IConfiguratorMaintenanceService>().InstancePerLifetimeScope();
            builder.RegisterType<ConfiguratorLogicService>().As<Business.Contracts.Services.IConfiguratorLogicService>().InstancePerLifetimeScope();
            // Per dependency, so ScriptContextBaseFactory's activation handler gets its own
            // instance, separate from any other consumer's.
            builder.RegisterType<ConfiguratorLogicServiceForSubConfigurations>().As<Business.Contracts.Services.IConfiguratorLogicServiceForSubConfigurations>();
            builder.RegisterType<ConfiguratorLogicServiceTestMode>().As<Business.Contracts.Services.IConfiguratorLogicServiceTestMode>().InstancePerLifetimeScope();
            // The generator and the two logic executers are per dependency.
            builder.RegisterType<SubConfigurationsGeneratorService>().As<Business.Contracts.Services.ISubConfigurationsGeneratorService>();
            builder.RegisterType<AttributeLogicExecuter>().As<IAttributeLogicExecuter>();
            builder.RegisterType<StructureItemLogicExecuter>().As<IStructureItemLogicExecuter>();
            builder.RegisterType<ConfiguratorLogicServiceForPlugins>().As<Business.Contracts.Services.IConfiguratorLogicServiceForPlugins>().InstancePerLifetimeScope();
            builder.RegisterType<ConstructionKitService>().As<Business.Contracts.Services.IConstructionKitService>().InstancePerLifetimeScope();
            builder.RegisterType<CurrencyService>().As<Business.Contracts.Services.ICurrencyService>().InstancePerLifetimeScope();
            builder.RegisterType<DictionaryService>().As<Business.Contracts.Services.IDictionaryService>();
            // These document generation parts are per dependency: each resolve of
            // IDocumentGeneratorService or IDocumentBuilder builds a new object.
            builder.RegisterType<DocumentGeneratorService>().As<IDocumentGeneratorService>();
            // Fully qualified because the imported Aspose.Words namespace also has a
            // DocumentBuilder class, which would make the short name ambiguous.
            builder.RegisterType<ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.DocumentBuilder>().As<IDocumentBuilder>();
            builder.RegisterType<DocumentMerger>();
            // AsyncDocumentMerger is per dependency and property-wired, so its registered property
            // types are filled after construction.
            builder.RegisterType<AsyncDocumentMerger>().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            builder.RegisterType<DocumentsDataAccess>();
            builder.RegisterType<SubstitutionFieldListBuilder>().As<ISubstitutionFieldListBuilder>();
            builder.RegisterType<DocumentGenerator>();
            builder.RegisterType<CustomDefinitionsContainer>().As<ICustomDefinitionsContainer>();
            // The qualified name picks the Substitution namespace's ICheckSubstitutionFieldSyntax
            // for this registration.
            builder.RegisterType<CheckSubstitutionFieldSyntax>().As<ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution.ICheckSubstitutionFieldSyntax>().InstancePerLifetimeScope();
            builder.RegisterType<TranslationManagerHelperService>().As<Business.Contracts.Services.ITranslationManagerHelperService>();
            builder.RegisterType<ElementClassesService>().As<Business.Contracts.Services.IElementClassesService>().InstancePerLifetimeScope();
            builder.RegisterType<ElementsService>().As<Business.Contracts.Services.IElementsService>().InstancePerLifetimeScope();
            builder.RegisterType<ImageService>().As<IImageService>().InstancePerLifetimeScope();
            builder.RegisterType<LBUsersService>().As<Business.Contracts.Services.ILBUsersService>().InstancePerLifetimeScope();
            builder.RegisterType<ProductGroupsService>().As<Business.Contracts.Services.IProductGroupsService>();
            builder.RegisterType<ProgramEventService>().As<Business.Contracts.Services.IProgramEventService>().InstancePerLifetimeScope();
            builder.RegisterType<ProjectService>().As<Business.Contracts.Services.IProjectService>().InstancePerLifetimeScope();
            builder.RegisterType<ProposalService>().As<Business.Contracts.Services.IProposalService>().InstancePerLifetimeScope();
            // The IndexServices namespace is not imported, so these five services are named in
            // full; all of them are per dependency.
            builder.RegisterType<ZENSANIA.LeegooBuilder.Server.BusinessLayer.IndexServices.ProductService>().As<Business.Contracts.Services.IProductService>();
            builder.RegisterType<ZENSANIA.LeegooBuilder.Server.BusinessLayer.IndexServices.ClassificationService>().As<Business.Contracts.Services.IClassificationService>();
            builder.RegisterType<ZENSANIA.LeegooBuilder.Server.BusinessLayer.IndexServices.UserExportSettingsService>().As<Business.Contracts.Services.IUserExportSettingsService>();
            builder.RegisterType<ZENSANIA.LeegooBuilder.Server.BusinessLayer.IndexServices.LeaveListService>().As<Business.Contracts.Services.ILeaveListService>();
            builder.RegisterType<ZENSANIA.LeegooBuilder.Server.BusinessLayer.IndexServices.SalesMarketingProgramService>().As<Business.Contracts.Services.ISalesMarketingProgramService>();
            // ProposalChangesCollector is per dependency, so each consumer gets its own instance.
            builder.RegisterType<ProposalChangesCollector>().As<IProposalChangesCollector>();
            builder.RegisterType<TelemetryService>().As<ITelemetryService>().InstancePerLifetimeScope();
            builder.RegisterType<ScriptingService>().As<Business.Contracts.Services.IScriptingService>().InstancePerLifetimeScope().OnActivated(x =>
            {
                // Both properties are set after construction from the same resolve, the factory
                // being the scope's single instance that ConfigurationService in that scope also
                // receives.
                x.Instance.ConfiguratorMaintenanceService = x.Context.Resolve<Business.Contracts.Services.IConfiguratorMaintenanceService>();
                x.Instance.ScriptContextBaseFactory = x.Context.Resolve<IScriptContextBaseFactory>();
            });
            // The factory is per scope and its own handler resolves three configurator services
            // once it is built; its constructor therefore cannot rely on any of them.
            builder.RegisterType<ScriptContextBaseFactory>().As<IScriptContextBaseFactory>().InstancePerLifetimeScope().OnActivated(x =>
            {
                x.Instance.ConfiguratorMaintenanceService = x.Context.Resolve<Business.Contracts.Services.IConfiguratorMaintenanceService>();
                x.Instance.ConfiguratorLogicService = x.Context.Resolve<Business.Contracts.Services.IConfiguratorLogicService>();
                // The sub-configuration logic service is per dependency, so the factory holds its
                // own instance of it, unlike the two scoped services set before it.
                x.Instance.ConfiguratorLogicServiceForSubConfigurations = x.Context.Resolve<Business.Contracts.Services.IConfiguratorLogicServiceForSubConfigurations>();
            });
            builder.RegisterType<ConfigurationNavigatorService>().As<Business.Contracts.Services.IConfigurationNavigatorService>().InstancePerLifetimeScope();
            builder.RegisterType<SysCodesService>().As<Business.Contracts.Services.ISysCodesService>().InstancePerLifetimeScope();
            builder.RegisterType<SysProfileService>().As<Business.Contracts.Services.ISysProfileService>();
            // SysSettingsService is per scope, while the profile service and ServerValidator
            // around it are per dependency.
            builder.RegisterType<SysSettingsService>().As<ISysSettingsService>().InstancePerLifetimeScope();
            builder.RegisterType<ServerValidator>().As<IServerValidator>();
            builder.RegisterType<ConfiguratorScriptEvaluator>().As<IConfiguratorScriptEvaluator>().InstancePerLifetimeScope();
            builder.RegisterType<ConfigurationCalculationDataService>().As<Business.Contracts.Services.IConfigurationCalculationDataService>();
            builder.RegisterType<LocalAttributesService>().As<Business.Contracts.Services.ILocalAttributesService>().InstancePerLifetimeScope();
            builder.RegisterType<GlobalAttributesService>().As<Business.Contracts.Services.IGlobalAttributesService>().InstancePerLifetimeScope();
            builder.RegisterType<TemplateService>().As<ITemplateService>();
            // Three registrations of ITemplateDocumentCheck: resolving
            // IEnumerable<ITemplateDocumentCheck> yields all three in this order, while a single
            // resolve gets InvisibleTextCheck, the last one.
            builder.RegisterType<NestedSubstitutionCheck>().As<ITemplateDocumentCheck>();
            builder.RegisterType<DocVariableFieldCheck>().As<ITemplateDocumentCheck>();
            builder.RegisterType<InvisibleTextCheck>().As<ITemplateDocumentCheck>();
            // AsSelf makes TemplateDocumentAnalyzer resolvable by its own type, with a new
            // instance on each resolve.
            builder.RegisterType<TemplateDocumentAnalyzer>().AsSelf();
            builder.RegisterType<TemplateInventoryService>().As<ITemplateInventoryService>();
            builder.RegisterType<FileService>().InstancePerLifetimeScope();
            // IFileService consumers get FileAccessService; FileService stays available by its
            // concrete type, one per scope.
            builder.RegisterType<FileAccessService>().As<IFileService>().InstancePerLifetimeScope();
            builder.RegisterType<ScriptDocumentationService>().InstancePerLifetimeScope();
            builder.RegisterType<ScriptDocumentationAccessService>().As<IScriptDocumentationService>().InstancePerLifetimeScope();
            // ImportExportService and FavoritesService are per dependency; the two services after
            // them are per scope.
            builder.RegisterType<ImportExportService>().As<Business.Contracts.Services.IImportExportService>();
            builder.RegisterType<FavoritesService>().As<Business.Contracts.Services.IFavoritesService>();
            builder.RegisterType<CustomDefinitionsService>().As<Business.Contracts.Services.ICustomDefinitionsService>().InstancePerLifetimeScope();
            builder.RegisterType<ComplementTableService>().As<Business.Contracts.Services.IComplementTableService>().InstancePerLifetimeScope();
            builder.RegisterType<AttributeDefinitionsService>().As<Business.Contracts.Services.IAttributeDefinitionsService>();
            builder.RegisterType<CategoryService>().As<ICategoryService>();
            builder.RegisterType<NotificationService>().As<Business.Contracts.Services.INotificationService>();
            builder.RegisterType<SystemViewsService>().As<Business.Contracts.Services.ISystemViewsService>();
            builder.RegisterType<TravelModeService>().As<Business.Contracts.Services.ITravelModeService>().InstancePerLifetimeScope();
            builder.RegisterType<ConfigurationProtocolService>().As<Business.Contracts.Services.IConfigurationProtocolService>().InstancePerLifetimeScope();
            builder.RegisterType<MaterialListService>().As<Business.Contracts.Services.IMaterialListService>();
            // The repository is a singleton, so all consumers of IMaterialListRepository share one
            // instance for the container's lifetime.
            builder.RegisterType<MaterialListRepository>().As<IMaterialListRepository>().SingleInstance();
            builder.RegisterType<DynamicEntitiesService>().As<Business.Contracts.Services.IDynamicEntitiesService>().InstancePerLifetimeScope();
            // As and AsSelf on one registration expose a single component, so asking for the
            // interface or the concrete type within a scope returns the same instance.
            builder.RegisterType<CrmGatewayService>().As<Business.Contracts.Services.ICrmGatewayService>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<CustomTablesService>().As<Business.Contracts.Services.ICustomTablesService>();
            // One CustomTableRepository per container, requested by concrete type only.
            builder.RegisterType<CustomTableRepository>().SingleInstance();
            builder.RegisterType<ApplicationBehaviourService>().As<Business.Contracts.Services.IApplicationBehaviourService>();
            builder.RegisterType<ConcurrentEngineeringService>().As<Business.Contracts.Services.IConcurrentEngineeringService>().InstancePerLifetimeScope();
            builder.RegisterType<SubstitutionService>().As<Business.Contracts.Services.ISubstitutionService>().InstancePerLifetimeScope();
            // As with the InstructionProcessor one above, each resolve of this LazyResolve gives a
            // new object while ISubstitutionService stays per scope.
            builder.RegisterType<LazyResolve<Business.Contracts.Services.ISubstitutionService>>().InstancePerDependency();
            builder.RegisterType<CalculationDataService>().As<Business.Contracts.Services.ICalculationDataService>();
            builder.RegisterType<ValidationService>().As<IValidationService>();
        }
    }
}
