/*
 * Registers the server business layer in an Autofac container. Before any service is added, it
 * installs and validates the licenses for the bulk-operation library and Syncfusion, throwing to
 * stop container setup if either check fails, and it installs an Aspose.Words license from a file.
 * It then maps services, solvers, repositories and helpers to their contracts, each with a
 * lifetime. SingleInstance gives one instance for the whole container. InstancePerLifetimeScope
 * gives one instance per scope. Where no lifetime is set, Autofac's default creates a new instance
 * on every resolve. Where components refer back to each other, property injection with circular
 * dependencies allowed, or OnActivated handlers, fill in dependencies after construction.
 */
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

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    /// <summary>
    /// An Autofac module. All of its registrations and license checks happen inside Load, which
    /// Autofac calls for the builder this module is registered with.
    /// </summary>
    public sealed class BusinessLayerContainerModule : Module
    {
        /// <summary>
        /// License checks come before any registration, so a failed check leaves the builder
        /// without this layer's services.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            // The license is added first and then validated for the SQL Server provider only. Use
            // with another provider is not checked here.
            LicenseManager.AddLicense("<license-name>", "<license-key>");
            if (!LicenseManager.ValidateLicense(out var errorMessage, Z.BulkOperations.ProviderType.SqlServer))
            {
                // Throwing aborts Load, so the container cannot be built with an invalid
                // bulk-operations license. The text comes from the errorMessage out value of
                // ValidateLicense.
                throw new Exception(errorMessage);
            }
            SyncfusionLicenseProvider.RegisterLicense("<syncfusion-license-key>");
            if (!SyncfusionLicenseProvider.ValidateLicense(Syncfusion.Licensing.Platform.Portable))
            {
                // The exception text is the license type reported for the Portable platform. If
                // that call returns null, the fixed message is used instead.
                throw new Exception(FusionLicenseProvider.GetLicenseType(Syncfusion.Licensing.Platform.Portable) ?? "SyncFusion License Invalid");
            }
            License asposeLicense = new License();
            // Unlike the two licenses above, nothing here checks the outcome. The License object
            // is used only for this call and is not kept.
            asposeLicense.SetLicense("Aspose.Words.NET.lic");

            //Services
            builder.RegisterType<IdentityService>().As<IIdentityService>().InstancePerLifetimeScope();
            // Singletons are shared by every scope. Anything they take through their constructors
            // is resolved once from the root, so a per-scope service injected here would be
            // captured for the container's whole lifetime.
            builder.RegisterType<CachePolicyProvider>().As<ICachePolicyProvider>().SingleInstance();
            builder.RegisterType<CachingService>().As<ICachingService>().SingleInstance();
            // One context factory per lifetime scope, so all repositories and services resolved in
            // the same scope share it.
            builder.RegisterType<LeegooContextFactory>().InstancePerLifetimeScope();
            builder.RegisterType<DocumentCreatorRepository>().InstancePerLifetimeScope();
            builder.RegisterType<UnitsRepository>().InstancePerLifetimeScope();
            builder.RegisterType<TelemetryRepository>().InstancePerLifetimeScope();
            // Registered with a lambda rather than by type, so Autofac calls the parameterless
            // constructor instead of choosing one. As a singleton, the lambda runs once.
            builder.Register(_=>new LogwatchService()).As<ILogwatchService>().SingleInstance();
            builder.RegisterType<ServerFileSystemHelper>().As<IFileSystemHelper>().SingleInstance();
            builder.RegisterType<ChecksumValidator>().InstancePerLifetimeScope();
            builder.RegisterType<DACService>().InstancePerLifetimeScope();
            builder.RegisterType<ClaimsService>().InstancePerLifetimeScope();
            builder.RegisterType<CustomLocalisationService>().InstancePerLifetimeScope();
            builder.RegisterType<SysCodesHelper>().InstancePerLifetimeScope();
            builder.RegisterType<FullTextSearchManager>().InstancePerLifetimeScope();
            builder.RegisterType<RolePermissionLoader>().InstancePerLifetimeScope();

            builder.RegisterType<DocumentNameGenerator>().InstancePerLifetimeScope();
            builder.RegisterType<LongTextLoader>().InstancePerLifetimeScope();
            builder.RegisterType<ConditionSolver>().InstancePerLifetimeScope();
            builder.RegisterType<AttributeSolver>().InstancePerLifetimeScope();
            // PropertiesAutowired with AllowCircularDependencies lets Autofac construct this
            // solver first and set its properties afterwards. That is how solvers which reference
            // each other, such as the element text, serial print, select component and ForEach
            // solvers and the template processor, can be resolved within one scope.
            builder.RegisterType<ElementTextSolver>().InstancePerLifetimeScope().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            builder.RegisterType<SerialPrintSolver>().InstancePerLifetimeScope().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            builder.RegisterType<TemplateProcessor>().InstancePerLifetimeScope().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            builder.RegisterType<TemplateSolver>().InstancePerLifetimeScope();
            builder.RegisterType<SelectComponentSolver>().InstancePerLifetimeScope().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            builder.RegisterType<ForEachSolver>().InstancePerLifetimeScope().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            builder.RegisterType<SpecialSolver>().InstancePerLifetimeScope();
            builder.RegisterType<AsposeWordDocumentProcessor>().InstancePerLifetimeScope();
            builder.RegisterType<InstructionProcessor>().InstancePerLifetimeScope();
            // The LazyResolve wrapper has its own registration with a new instance per dependency.
            // Each consumer gets its own wrapper, while the InstructionProcessor it names is per
            // scope.
            builder.RegisterType<LazyResolve<InstructionProcessor>>().InstancePerDependency();
            // No lifetime is given, so every resolve of ProposalLoader builds a new instance.
            builder.RegisterType<ProposalLoader>();

            //Interface registrations
            builder.RegisterType<DocumentDataService>().As<IDocumentDataService>().InstancePerLifetimeScope();
            builder.RegisterType<DocumentService>().As<IDocumentService>().InstancePerLifetimeScope();
            builder.RegisterType<TextService>().As<ITextService>().InstancePerLifetimeScope();
            builder.RegisterType<InstructionSolver>().As<IInstructionSolver>().InstancePerLifetimeScope();
            builder.RegisterType<TextTranslationService>().InstancePerLifetimeScope(); //Not registered directly
            // Consumers of ITextTranslationService receive TextTranslationAccessService.
            // TextTranslationService is reachable only by its concrete type.
            builder.RegisterType<TextTranslationAccessService>().As<ITextTranslationService>().InstancePerLifetimeScope();
            builder.RegisterType<MaintenanceService>().As<IMaintenanceService>().InstancePerLifetimeScope();

            // The aggregator is per lifetime scope, so components resolved in different scopes
            // hold different aggregator instances.
            builder.RegisterType<EventAggregator>().As<IEventAggregator>().InstancePerLifetimeScope();
            // The startup, security, translator and user settings services have no lifetime call,
            // so each resolve yields a fresh instance.
            builder.RegisterType<StartupService>().As<IStartupService>();
            builder.RegisterType<SecurityService>().As<ISecurityService>();
            builder.RegisterType<TranslatorService>().As<ITranslatorService>();
            builder.RegisterType<UserSettingsService>().As<IUserSettingsService>(); 
            builder.RegisterType<ProjectAndConfigurationService>().As<IProjectAndConfigurationService>().InstancePerLifetimeScope();


            // Only the contract interface is exposed, so resolving ConfigurationService by its
            // concrete type fails.
            builder.RegisterType<ConfigurationService>().As<Business.Contracts.Services.IConfigurationService>().InstancePerLifetimeScope().OnActivated(x =>
            {
                // The script context factory is assigned after construction instead of through the
                // constructor. Because that factory itself resolves configurator services, this
                // keeps building ConfigurationService from depending on the factory being built
                // first.
                x.Instance.ScriptContextBaseFactory = x.Context.Resolve<IScriptContextBaseFactory>();
            });
            builder.RegisterType<CompaniesAndPersonsService>().As<Business.Contracts.Services.ICompaniesAndPersonsService>().InstancePerLifetimeScope();
            builder.RegisterType<ConfiguratorMaintenanceService>().As<Business.Contracts.Services.IConfiguratorMaintenanceService>().InstancePerLifetimeScope();
            builder.RegisterType<ConfiguratorLogicService>().As<Business.Contracts.Services.IConfiguratorLogicService>().InstancePerLifetimeScope();
            // Unlike ConfiguratorLogicService, which is shared per scope, the sub-configuration
            // variant is created anew on every resolve.
            builder.RegisterType<ConfiguratorLogicServiceForSubConfigurations>().As<Business.Contracts.Services.IConfiguratorLogicServiceForSubConfigurations>();
            builder.RegisterType<ConfiguratorLogicServiceTestMode>().As<Business.Contracts.Services.IConfiguratorLogicServiceTestMode>().InstancePerLifetimeScope();

            builder.RegisterType<SubConfigurationsGeneratorService>().As<Business.Contracts.Services.ISubConfigurationsGeneratorService>();

            // Both logic executers are created per resolve, so each consumer gets its own
            // instance.
            builder.RegisterType<AttributeLogicExecuter>().As<IAttributeLogicExecuter>();
            builder.RegisterType<StructureItemLogicExecuter>().As<IStructureItemLogicExecuter>();
            builder.RegisterType<ConfiguratorLogicServiceForPlugins>().As<Business.Contracts.Services.IConfiguratorLogicServiceForPlugins>().InstancePerLifetimeScope();

            builder.RegisterType<ConstructionKitService>().As<Business.Contracts.Services.IConstructionKitService>().InstancePerLifetimeScope();
            builder.RegisterType<CurrencyService>().As<Business.Contracts.Services.ICurrencyService>().InstancePerLifetimeScope();
            builder.RegisterType<DictionaryService>().As<Business.Contracts.Services.IDictionaryService>();
            
            builder.RegisterType<DocumentGeneratorService>().As<IDocumentGeneratorService>();
            builder.RegisterType<DocumentGeneration.DocumentBuilder>().As<IDocumentBuilder>();
            builder.RegisterType<DocumentMerger>();
            // This merger has no lifetime, which means a new instance per resolve. For Autofac to
            // resolve a property cycle that includes it, the cycle must also contain at least one
            // shared component.
            builder.RegisterType<AsyncDocumentMerger>().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            builder.RegisterType<DocumentsDataAccess>();
            builder.RegisterType<SubstitutionFieldListBuilder>().As<ISubstitutionFieldListBuilder>();
            builder.RegisterType<DocumentGenerator>();
            builder.RegisterType<CustomDefinitionsContainer>().As<ICustomDefinitionsContainer>();
            builder.RegisterType<CheckSubstitutionFieldSyntax>().As<Substitution.ICheckSubstitutionFieldSyntax>().InstancePerLifetimeScope();

            builder.RegisterType<TranslationManagerHelperService>().As<Business.Contracts.Services.ITranslationManagerHelperService>();
            builder.RegisterType<ElementClassesService>().As<Business.Contracts.Services.IElementClassesService>().InstancePerLifetimeScope();
            builder.RegisterType<ElementsService>().As<Business.Contracts.Services.IElementsService>().InstancePerLifetimeScope();
            builder.RegisterType<ImageService>().As<IImageService>().InstancePerLifetimeScope();
            
            builder.RegisterType<LBUsersService>().As<Business.Contracts.Services.ILBUsersService>().InstancePerLifetimeScope();
            builder.RegisterType<ProductGroupsService>().As<Business.Contracts.Services.IProductGroupsService>();
            
            builder.RegisterType<ProgramEventService>().As<Business.Contracts.Services.IProgramEventService>().InstancePerLifetimeScope();
            builder.RegisterType<ProjectService>().As<Business.Contracts.Services.IProjectService>().InstancePerLifetimeScope();
            builder.RegisterType<ProposalService>().As<Business.Contracts.Services.IProposalService>().InstancePerLifetimeScope();
            // These registrations take their types from the IndexServices namespace and expose
            // only the contract interfaces, each with a new instance per resolve.
            builder.RegisterType<IndexServices.ProductService>().As<Business.Contracts.Services.IProductService>();
            builder.RegisterType<IndexServices.ClassificationService>().As<Business.Contracts.Services.IClassificationService>();
            builder.RegisterType<IndexServices.UserExportSettingsService>().As<Business.Contracts.Services.IUserExportSettingsService>();
            builder.RegisterType<IndexServices.LeaveListService>().As<Business.Contracts.Services.ILeaveListService>();
            builder.RegisterType<IndexServices.SalesMarketingProgramService>().As<Business.Contracts.Services.ISalesMarketingProgramService>();
            builder.RegisterType<ProposalChangesCollector>().As<IProposalChangesCollector>();

            builder.RegisterType<TelemetryService>().As<ITelemetryService>().InstancePerLifetimeScope();
            builder.RegisterType<ScriptingService>().As<Business.Contracts.Services.IScriptingService>().InstancePerLifetimeScope().OnActivated(x =>
            {
                // Both properties are set once the ScriptingService instance exists. Within the
                // scope they receive the same per-scope maintenance service and factory that other
                // consumers get.
                x.Instance.ConfiguratorMaintenanceService = x.Context.Resolve<Business.Contracts.Services.IConfiguratorMaintenanceService>();
                x.Instance.ScriptContextBaseFactory = x.Context.Resolve<IScriptContextBaseFactory>();
            });
            // Per lifetime scope, so ScriptingService and ConfigurationService, which both pull
            // this factory in their OnActivated handlers, share one factory in a scope.
            builder.RegisterType<ScriptContextBaseFactory>().As<IScriptContextBaseFactory>().InstancePerLifetimeScope().OnActivated(x =>
            {
                // The factory's three configurator services are filled in after activation rather
                // than by constructor. Because ConfigurationService and ScriptingService request
                // this factory in turn, construction does not recurse.
                x.Instance.ConfiguratorMaintenanceService = x.Context.Resolve<Business.Contracts.Services.IConfiguratorMaintenanceService>();
                x.Instance.ConfiguratorLogicService = x.Context.Resolve<Business.Contracts.Services.IConfiguratorLogicService>();
                x.Instance.ConfiguratorLogicServiceForSubConfigurations = x.Context.Resolve<Business.Contracts.Services.IConfiguratorLogicServiceForSubConfigurations>();
            });
            builder.RegisterType<ConfigurationNavigatorService>().As<Business.Contracts.Services.IConfigurationNavigatorService>().InstancePerLifetimeScope();
            
            builder.RegisterType<SysCodesService>().As<Business.Contracts.Services.ISysCodesService>().InstancePerLifetimeScope();
            builder.RegisterType<SysProfileService>().As<Business.Contracts.Services.ISysProfileService>();
            builder.RegisterType<SysSettingsService>().As<ISysSettingsService>().InstancePerLifetimeScope();
            
            // The server validator is created per resolve, so it keeps no state between uses.
            builder.RegisterType<ServerValidator>().As<IServerValidator>();

            builder.RegisterType<ConfiguratorScriptEvaluator>().As<IConfiguratorScriptEvaluator>().InstancePerLifetimeScope();
            builder.RegisterType<ConfigurationCalculationDataService>().As<Business.Contracts.Services.IConfigurationCalculationDataService>();
            builder.RegisterType<LocalAttributesService>().As<Business.Contracts.Services.ILocalAttributesService>().InstancePerLifetimeScope();
            builder.RegisterType<GlobalAttributesService>().As<Business.Contracts.Services.IGlobalAttributesService>().InstancePerLifetimeScope();
            
            builder.RegisterType<TemplateService>().As<ITemplateService>();
            // Three types are registered under the same ITemplateDocumentCheck contract. Resolving
            // IEnumerable<ITemplateDocumentCheck> returns all of them. Resolving a single
            // ITemplateDocumentCheck returns the last registered, InvisibleTextCheck. Adding a
            // check means adding another line like these.
            builder.RegisterType<NestedSubstitutionCheck>().As<ITemplateDocumentCheck>();
            builder.RegisterType<DocVariableFieldCheck>().As<ITemplateDocumentCheck>();
            builder.RegisterType<InvisibleTextCheck>().As<ITemplateDocumentCheck>();
            // AsSelf matches Autofac's default exposure, so the analyzer is resolvable only by its
            // concrete type, with a new instance per resolve.
            builder.RegisterType<TemplateDocumentAnalyzer>().AsSelf();
            builder.RegisterType<TemplateInventoryService>().As<ITemplateInventoryService>();
            
            builder.RegisterType<FileService>().InstancePerLifetimeScope();
            // Consumers of IFileService receive FileAccessService. FileService above is reachable
            // only by its concrete type. The script documentation pair below follows the same
            // pattern.
            builder.RegisterType<FileAccessService>().As<IFileService>().InstancePerLifetimeScope();
            builder.RegisterType<ScriptDocumentationService>().InstancePerLifetimeScope();
            builder.RegisterType<ScriptDocumentationAccessService>().As<IScriptDocumentationService>().InstancePerLifetimeScope();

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
            // A container-wide singleton. Everything it takes in its constructor is resolved once
            // from the root scope.
            builder.RegisterType<MaterialListRepository>().As<IMaterialListRepository>().SingleInstance();
            builder.RegisterType<DynamicEntitiesService>().As<Business.Contracts.Services.IDynamicEntitiesService>().InstancePerLifetimeScope();
            // Exposed both as the contract and as its concrete type. Being per scope, both lookups
            // return the same instance within one scope.
            builder.RegisterType<CrmGatewayService>().As<Business.Contracts.Services.ICrmGatewayService>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<CustomTablesService>().As<Business.Contracts.Services.ICustomTablesService>();
            // Registered by concrete type only, as a container-wide singleton.
            builder.RegisterType<CustomTableRepository>().SingleInstance();
            builder.RegisterType<ApplicationBehaviourService>().As<Business.Contracts.Services.IApplicationBehaviourService>();

            builder.RegisterType<ConcurrentEngineeringService>().As<Business.Contracts.Services.IConcurrentEngineeringService>().InstancePerLifetimeScope();

            builder.RegisterType<SubstitutionService>().As<Business.Contracts.Services.ISubstitutionService>().InstancePerLifetimeScope();
            // The same per-dependency wrapper registration as for InstructionProcessor, here
            // closed over the substitution service contract, which is shared per scope.
            builder.RegisterType<LazyResolve<Business.Contracts.Services.ISubstitutionService>>().InstancePerDependency();

            builder.RegisterType<CalculationDataService>().As<Business.Contracts.Services.ICalculationDataService>();
            // Like the calculation data service above, validation has no lifetime call, so each
            // resolve creates a new ValidationService.
            builder.RegisterType<ValidationService>().As<IValidationService>();
        }
    }
}
