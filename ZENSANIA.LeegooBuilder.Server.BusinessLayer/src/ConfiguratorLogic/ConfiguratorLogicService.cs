using System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.Contracts;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance.Contracts;
using ZENSANIA.LeegooBuilder.Server.Entities;
using PrismCompatibility;
using Autofac;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;



namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    /// <summary>
    /// Provides logical functions for the generated configurator
    /// </summary>
    public sealed class ConfiguratorLogicService : ConfiguratorLogicServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the ConfiguratorLogicService class
        /// </summary>
        /// <param name="client">Provides actions against the client application</param>
        /// <param name="proposalService">Provides actions against the proposal service</param>
        /// <param name="configurationService">Provides actions against the configuration service</param>
        /// <param name="attributeLogicExecuter">Provides execution of attribute logics</param>
        /// <param name="structureItemLogicExecuter">Provides execution of structure item logics</param>
        /// <param name="serverValidator">Provides validation for logical functions</param>
        /// <param name="eventAggregator">Provides notification about changed application state</param>
        /// <param name="localAttributesService">Provides Data Access to local attributes</param>
        public ConfiguratorLogicService(
            IClientCommunicationService client,
           IProposalService proposalService,
            IConfigurationService configurationService,
            IAttributeLogicExecuter attributeLogicExecuter,
            IStructureItemLogicExecuter structureItemLogicExecuter,
            IServerValidator serverValidator, 
            IEventAggregator eventAggregator,
            ILocalAttributesService localAttributesService,
            IComponentContext componentContext,
            ISysSettingsService sysSettingsService,
            ICustomDefinitionsService customDefinitionsService,
            IConfigurationProtocolService configurationProtocolService,
            ILBUsersService lbUsersService,
            ICalculationDataService calculationDataService,
            IIdentityService identityService,
            ICachingService cachingService,
            LeegooContextFactory dbFactory,
            IImageService imageService) : base(client, proposalService, configurationService, attributeLogicExecuter, structureItemLogicExecuter, serverValidator, eventAggregator, localAttributesService, componentContext, sysSettingsService, customDefinitionsService, configurationProtocolService, lbUsersService, calculationDataService, identityService, cachingService, dbFactory, imageService)
        {
            // Subscribe to event for logic changes
            EventAggregator?.GetEvent<BusinessLayerConfiguratorLogicChangedEvent>().Subscribe(ConfiguratorLogicChanged);
        }
    }
}
