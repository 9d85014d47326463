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
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ApplicationBehaviour;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Caching;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CalculationData;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Categories;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ComplementTables;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CompaniesAndPersons;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConstructionKit;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConversionUnits;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Currency;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomTables;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Global;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Dictionary;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Elements;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Files;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Notifications;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemCodes;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.SysProfile;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates.Analysis;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates.Analysis.Checks;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Users;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.UserSettings;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.Entities;
using PrismCompatibility;
using PrismCompatibility.ServiceLocator;
using Z.EntityFramework.Extensions;
using Syncfusion.Licensing;
using Aspose.Words;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer;

namespace ZENSANIA.LeegooBuilder.Tests.Support
{
    public static class BusinessLayerContainer
    {
        public static IContainer Build(Action<ContainerBuilder> configure = null)
        {
            var builder = new ContainerBuilder();
            Register(builder);
            configure?.Invoke(builder);
            return builder.Build();
        }

        private static void Register(ContainerBuilder builder)
        {
            builder.RegisterType<IdentityService>().As<IIdentityService>().InstancePerLifetimeScope();
            builder.RegisterType<CachePolicyProvider>().As<ICachePolicyProvider>().SingleInstance();
            builder.RegisterType<CachingService>().As<ICachingService>().SingleInstance();
            builder.RegisterType<LeegooContextFactory>().InstancePerLifetimeScope();
            builder.RegisterType<DocumentCreatorRepository>().InstancePerLifetimeScope();
            builder.RegisterType<UnitsRepository>().InstancePerLifetimeScope();
            builder.RegisterType<TelemetryRepository>().InstancePerLifetimeScope();
            builder.Register(_=>new LogwatchService()).As<ILogwatchService>().SingleInstance();
            builder.RegisterType<ServerFileSystemHelper>().As<IFileSystemHelper>().SingleInstance();
            builder.RegisterType<ChecksumValidator>().InstancePerLifetimeScope();
            builder.RegisterType<DACService>().InstancePerLifetimeScope();
            builder.RegisterType<CustomLocalisationService>().InstancePerLifetimeScope();
            builder.RegisterType<SysCodesHelper>().InstancePerLifetimeScope();
            builder.RegisterType<FullTextSearchManager>().InstancePerLifetimeScope();
            builder.RegisterType<RolePermissionLoader>().InstancePerLifetimeScope();
            builder.RegisterType<AsposeWordDocumentProcessor>().InstancePerLifetimeScope();
            builder.RegisterType<EventAggregator>().As<IEventAggregator>().InstancePerLifetimeScope();
            builder.RegisterType<StartupService>().As<IStartupService>();
            builder.RegisterType<SecurityService>().As<ISecurityService>();
            builder.RegisterType<TranslatorService>().As<ITranslatorService>();
            builder.RegisterType<UserSettingsService>().As<IUserSettingsService>(); 
            builder.RegisterType<CompaniesAndPersonsService>().As<Business.Contracts.Services.ICompaniesAndPersonsService>().InstancePerLifetimeScope();
            builder.RegisterType<CurrencyService>().As<Business.Contracts.Services.ICurrencyService>().InstancePerLifetimeScope();
            builder.RegisterType<DictionaryService>().As<Business.Contracts.Services.IDictionaryService>();
            builder.RegisterType<SubstitutionFieldListBuilder>().As<ISubstitutionFieldListBuilder>();
            builder.RegisterType<CustomDefinitionsContainer>().As<ICustomDefinitionsContainer>();
            builder.RegisterType<LBUsersService>().As<Business.Contracts.Services.ILBUsersService>().InstancePerLifetimeScope();
            builder.RegisterType<ProposalChangesCollector>().As<IProposalChangesCollector>();
            builder.RegisterType<SysCodesService>().As<Business.Contracts.Services.ISysCodesService>().InstancePerLifetimeScope();
            builder.RegisterType<SysProfileService>().As<Business.Contracts.Services.ISysProfileService>();
            builder.RegisterType<SysSettingsService>().As<ISysSettingsService>().InstancePerLifetimeScope();
            builder.RegisterType<NestedSubstitutionCheck>().As<ITemplateDocumentCheck>();
            builder.RegisterType<DocVariableFieldCheck>().As<ITemplateDocumentCheck>();
            builder.RegisterType<InvisibleTextCheck>().As<ITemplateDocumentCheck>();
            builder.RegisterType<TemplateDocumentAnalyzer>().AsSelf();
            builder.RegisterType<FileService>().InstancePerLifetimeScope();
            builder.RegisterType<ScriptDocumentationService>().InstancePerLifetimeScope();
            builder.RegisterType<CategoryService>().As<ICategoryService>();
            builder.RegisterType<MaterialListService>().As<Business.Contracts.Services.IMaterialListService>();
            builder.RegisterType<MaterialListRepository>().As<IMaterialListRepository>().SingleInstance();
            builder.RegisterType<CustomTableRepository>().SingleInstance();
            builder.RegisterType<ApplicationBehaviourService>().As<Business.Contracts.Services.IApplicationBehaviourService>();
            builder.RegisterType<LazyResolve<Business.Contracts.Services.ISubstitutionService>>().InstancePerDependency();
            builder.RegisterType<CalculationDataService>().As<Business.Contracts.Services.ICalculationDataService>();
        }
    }
}
