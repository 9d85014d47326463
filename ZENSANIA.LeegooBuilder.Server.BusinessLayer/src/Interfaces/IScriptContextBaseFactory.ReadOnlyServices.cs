/*
 * Describes a provider that hands script code a set of business services and builds a
 * ScriptContextBase from them. Every member except GenerateScriptContextBase is a get-only service
 * property, so a consumer can read each service but cannot assign one through this contract.
 * Callers can either take single services from the properties or ask for a whole
 * ScriptContextBase.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Business.Contracts.Structs;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Interfaces
{
    /// <summary>
    /// Stellt die Dienste für den Skriptkontext bereit.
    /// </summary>
    public interface IScriptContextBaseFactory
    {
        IConfigurationService ConfigurationService { get; }
        ICompaniesAndPersonsService CompaniesAndPersonsService { get; }
        IConfiguratorMaintenanceService ConfiguratorMaintenanceService { get; }
        /// <summary>
        /// Three configurator-logic contracts are exposed as separate properties: the general one
        /// here, one for sub-configurations, and one for plugins further down.
        /// </summary>
        IConfiguratorLogicService ConfiguratorLogicService { get; }
        IConfiguratorLogicServiceForSubConfigurations ConfiguratorLogicServiceForSubConfigurations { get; }
        IConstructionKitService ConstructionKitService { get; }
        ICurrencyService CurrencyService { get; }
        IDictionaryService DictionaryService { get; }
        IDocumentGeneratorService DocumentGeneratorService { get; }
        IDocumentDataService DocumentDataService { get; }
        IElementClassesService ElementClassesService { get; }
        IElementsService ElementsService { get; }
        IImageService ImageService { get; }
        ILBUsersService LbUsersService { get; }
        IProductGroupsService ProductGroupsService { get; }
        IProjectService ProjectService { get; }
        IProposalService ProposalService { get; }
        ISysCodesService SysCodesService { get; }
        ISysSettingsService SysSettingsService { get; }
        IServerValidator ServerValidator { get; }
        ITemplateService TemplateService { get; }
        ILocalAttributesService LocalAttributesService { get; }
        IGlobalAttributesService GlobalAttributesService { get; }
        IFavoritesService FavoritesService { get; }
        ICustomDefinitionsService CustomDefinitionsService { get; }
        IComplementTableService ComplementTableService { get; }
        IAttributeDefinitionsService AttributeDefinitionsService { get; }
        IClientCommunicationService ClientCommunicationService { get; }
        INotificationService NotificationService { get; }
        IUserSettingsService UserSettingsService { get; }
        IDynamicEntitiesService DynamicEntitiesService { get; }
        IMaterialListService MaterialListService { get; }
        ICrmGatewayService CrmGatewayService { get; }
        IConfigurationProtocolService ConfigurationProtocolService { get; }
        IApplicationBehaviourService ApplicationBehaviourService { get; }
        IProgramEventService ProgramEventService { get; }
        ISubstitutionService SubstitutionService { get; }
        ICalculationDataService CalculationDataService { get; }
        ISystemViewsService SystemViewsService { get; }
        /// <summary>
        /// In this document the identity service is the object through which services such as the
        /// attribute-definitions service obtain their repositories.
        /// </summary>
        IIdentityService IdentityService { get; }
        IMaintenanceService MaintenanceService { get; }
        /// <summary>
        /// The caching service holds shared global data, such as the BaseLocalAttributeInfos
        /// dictionary that the attribute-definitions service prunes after a successful save.
        /// </summary>
        ICachingService CachingService { get; }
        IConfigurationNavigatorService ConfigurationNavigatorService { get; }
        IScriptDocumentationService ScriptDocumentationService { get; }
        ITextService TextService { get; }
        IConfiguratorLogicServiceForPlugins ConfiguratorLogicServiceForPlugins { get; }

        /// <summary>
        /// Erzeugt den ScriptContextBase mit den bereitgestellten Diensten.
        /// </summary>
        /// <returns></returns>
        ScriptContextBase GenerateScriptContextBase();
    }
}
