/*
 * A ScriptingService variant whose configurator logic services are assigned after construction
 * through the two SetConfiguratorLogicService overloads instead of through the constructor. It
 * passes its injected services to the base constructor in the base's parameter order, with null
 * for the three positions between companiesAndPersonsService and constructionKitService. The
 * fields set by the two overloads belong to the base class.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public class ScriptingServiceConfigurator : ScriptingService, IScriptingServiceConfigurator
    {
        /// <summary>
        /// The three nulls are purely positional, so adding or reordering base constructor
        /// parameters requires updating this list. client and clientCommunicationService share the
        /// IClientCommunicationService type but go to separate base positions, so a container may
        /// supply the same instance for both.
        /// </summary>
        public ScriptingServiceConfigurator(IConfigurationService configurationService, ICompaniesAndPersonsService companiesAndPersonsService, IConstructionKitService constructionKitService, ICurrencyService currencyService, IDictionaryService dictionaryService, IDocumentGeneratorService documentGeneratorService, IElementClassesService elementClassesService, IElementsService elementsService, IImageService imageService, ILBUsersService lbUsersService, IProductGroupsService productGroupsService, IProjectService projectService, IProposalService proposalService, ISysCodesService sysCodesService, ISysSettingsService sysSettingsService, IServerValidator serverValidator, IClientCommunicationService client, Prism.Events.IEventAggregator eventAggregator, ITemplateService templateService, ILocalAttributesService localAttributesService, IGlobalAttributesService globalAttributesService, IFavoritesService favoritesService, ICustomDefinitionsService customDefinitionsService, IComplementTableService complementTableService, IAttributeDefinitionsService attributeDefinitionsService, IClientCommunicationService clientCommunicationService, INotificationService notificationService)
            : base(
                  configurationService
                , companiesAndPersonsService
                , null
                , null
                , null
                , constructionKitService
                , currencyService
                , dictionaryService
                , documentGeneratorService
                , elementClassesService
                , elementsService
                , imageService
                , lbUsersService
                , productGroupsService
                , projectService
                , proposalService
                , sysCodesService
                , sysSettingsService
                , serverValidator
                , client
                , eventAggregator
                , templateService
                , localAttributesService
                , globalAttributesService
                , favoritesService
                , customDefinitionsService
                , complementTableService
                , attributeDefinitionsService
                , clientCommunicationService
                , notificationService)
        {
        }

        /// <summary>
        /// The two overloads differ only by parameter type, so an argument whose static type
        /// implements both interfaces needs a cast to choose one. Each call replaces the previous
        /// value without a null check.
        /// </summary>
        public void SetConfiguratorLogicService(IConfiguratorLogicService logicService)
        {
            configuratorLogicService = logicService;
        }

        public void SetConfiguratorLogicService(IConfiguratorLogicServiceForSubConfigurations logicService)
        {
            configuratorLogicServiceForSubConfigurations = logicService;
        }

    }
}
