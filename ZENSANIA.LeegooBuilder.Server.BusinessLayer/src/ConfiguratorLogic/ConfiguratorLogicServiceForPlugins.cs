/*
 * Creates the configurator logic service used by plugins. It adds no members of its own: all
 * behaviour is inherited from ConfiguratorLogicServiceBase and exposed through
 * IConfiguratorLogicServiceForPlugins. Its only extra step is at construction, where it joins the
 * business-layer configurator-logic-changed notifications so that the inherited handler runs when
 * that event is published.
 */
using System;
using Autofac;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using PrismCompatibility;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using IdentityService = ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IIdentityService;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance.Contracts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using TreeStructureItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TreeStructureItem<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem>;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.MailSender.Models;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    /// <summary>
    /// Sealed, so the only way to change this behaviour is in the shared base class or by adding a
    /// separate variant beside it.
    /// </summary>
    public sealed class ConfiguratorLogicServiceForPlugins : ConfiguratorLogicServiceBase, IConfiguratorLogicServiceForPlugins
    {
        /// <summary>
        /// Every dependency is handed to the base constructor unchanged and in the same order. The
        /// base stores them, so a new dependency must be added in both places.
        /// </summary>
        public ConfiguratorLogicServiceForPlugins(IClientCommunicationService client, IProposalService proposalService, IConfigurationService configurationService, IAttributeLogicExecuter attributeLogicExecuter, IStructureItemLogicExecuter structureItemLogicExecuter, IServerValidator serverValidator, IEventAggregator eventAggregator, ILocalAttributesService localAttributesService, IComponentContext componentContext, ISysSettingsService sysSettingsService, ICustomDefinitionsService customDefinitionsService, IConfigurationProtocolService configurationProtocolService, ILBUsersService lbUsersService, ICalculationDataService calculationDataService, IIdentityService identityService, ICachingService cachingService, LeegooContextFactory dbFactory, IImageService imageService)
       : base(client, proposalService, configurationService, attributeLogicExecuter, structureItemLogicExecuter, serverValidator, eventAggregator, localAttributesService, componentContext, sysSettingsService, customDefinitionsService, configurationProtocolService, lbUsersService, calculationDataService, identityService, cachingService, dbFactory, imageService)
        {
            // The null-conditional covers only a missing aggregator; in that case no subscription
            // is made and the inherited handler is never invoked by this event.
            EventAggregator?.GetEvent<BusinessLayerConfiguratorLogicChangedEvent>().Subscribe(ConfiguratorLogicChanged);
        }
    }
}
